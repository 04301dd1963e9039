/********************************************************************
    created:	2013-09-20
    created:	20:9:2013   17:11
    file base:	GameManager
    file ext:	cs
    
    purpose:	这个类是游戏的大脑。大部分的游戏流程都做了简单的封装，它选择性的
                提供最少的接口，甚至有一天不需要UI这一层的话。
*********************************************************************/
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameManager : Singleton<GameManager>
{
    #region Defines
    public enum eCookResult
    {
        Failure = 1,  //失败的
        Succeed = 2,  //成功的
        Perfect = 3
    }
    #endregion

    #region members of private
    /// <summary>
    /// Current food flow path.
    /// </summary>
    protected List<string> mFlows;
    /// <summary>
    /// Index of the next step in mFlows; it equals the list count once every step is done.
    /// </summary>
    protected int mFlowIndex;

    #endregion

    #region Members of private;
    protected int mCurFoodId = -1;
    protected int mGuestId = -1;
    protected int mExpectFoodId = -1;
    protected int mReceptionTimes;


    /// <summary>
    /// These lists are filled on first use by RndomFood and RndomGuest and walked in order by the
    /// matching index fields.
    /// </summary>
    protected List<int> mRndFoodList = new List<int>();
    protected List<int> mRndGuestList = new List<int>();
    protected int mRndFoodIndex;
    protected int mRndGuestIndex;

    /// <summary>
    /// A shared key–value store handed out as-is through Data, so callers read and write it
    /// directly.
    /// </summary>
    protected Dictionary<string, DataValue> mData = new Dictionary<string, DataValue>();

    public delegate void LevelEventNotify(int curLevel, int heartCount);
    /// <summary>
    /// Both events pass the level and heart count read after AddHeart has stored its new values.
    /// </summary>
    public event LevelEventNotify OnChefLevelUp;
    public event LevelEventNotify OnHeartUp;

    #endregion

    #region Members of Public;

    //食材破损标记，只是针对做一次菜来说的。做完之后，这个值会变成false
    public bool IsFoodDamaged;

    //食谱判定结果
    public eCookResult CookResult = eCookResult.Failure;

    #endregion

    #region method of public;

    #region Create food flow sequence July 17 2013

    /********************************************************************
	 purpose:	1、制作一道菜的流程解析
				2、设置当前要制作的菜
	*********************************************************************/
    public void SetFood(int FoodId)
    {
        // A fresh list replaces any earlier flow and the index restarts at 0. String.Split always
        // returns at least one entry, so "a,b,c" gives three steps and an empty OperationList
        // gives one empty step.
        this.mFlows = new List<string>();
        this.mFlowIndex = 0;

        var tem = FoodsTemplate.Tem(FoodId.ToString());
        var ops = tem.OperationList.Split(',');
        for (int i = 0; i < ops.Length; i++)
        {
            this.mFlows.Add(ops[i]);
        }

        mCurFoodId = FoodId;
    }

    /// <summary>
    /// Gets the food.
    /// </summary>
    /// <returns>The food.</returns>
    public int GetFood()
    {
        return mCurFoodId;
    }

    /// <summary>
    /// Determines whether this instance is last operate.
    /// </summary>
    /// <returns><c>true</c> if this instance is last operate; otherwise, <c>false</c>.</returns>
    public bool IsLastOperate()
    {
        // True once the index has passed every step; mFlows is null until SetFood has run.
        return (mFlows.Count == mFlowIndex);
    }

    /// <summary>
    /// Trigger to go to the next operation.
    /// </summary>
    public void GoToNextOperator()
    {
        this.mFlowIndex++;
    }

    /// <summary>
    /// Querys the name of the next operator scene.
    /// </summary>
    /// <returns>The next operator scene.</returns>
    public string QueryNextOperatorScene()
    {
        // Valid only while IsLastOperate is false: with three steps, indices 0 to 2 work, and
        // after three GoToNextOperator calls the index is out of range.
        return this.mFlows[mFlowIndex];
    }

    /// <summary>
    /// Gos to last operator.
    /// </summary>
    /// <returns>The to last operator.</returns>
    public string GoToLastOperator()
    {
        // Jumps to the end so that IsLastOperate turns true, and returns the final step's name.
        mFlowIndex = mFlows.Count;
        return mFlows[mFlowIndex-1];
    }
    #endregion

    /// <summary>
    /// Gets or sets the reception times.
    /// </summary>
    /// <value>The reception times.</value>
    public int ReceptionTimes
    {
        get { return mReceptionTimes; }
        set { mReceptionTimes = value; }
    }


    /// <summary>
    /// Gets the gusest identifier.
    /// </summary>
    /// <value>The gusest identifier.</value>
    public int GusetId { get { return mGuestId; } }

    /// <summary>
    /// Gets the expect food identifier.
    /// </summary>
    /// <value>The expect food identifier.</value>
    public int ExpectFoodId { get { return mExpectFoodId; } }

    public GameState MainSceneState { get; set; }
    /// <summary>
    /// Returns food ids 1001 to 1007 in a fixed order and wraps after the last: the seventh call
    /// gives 1007 and the eighth 1001. Each pick is also kept as ExpectFoodId.
    /// </summary>
    public int RndomFood()
    {
        if (mRndFoodList.Count == 0)
        {
            for (int id = 1001; id <= 1007; id++)
            {
                mRndFoodList.Add(id);
            }
        }

        mExpectFoodId = mRndFoodList[mRndFoodIndex];
        mRndFoodIndex++;        
        if (mRndFoodIndex >= mRndFoodList.Count)
        {
            mRndFoodIndex = 0;
        }
       
        return mExpectFoodId;
    }

    /// <summary>
    /// Guests follow the same fixed rotation over ids 1001 to 1004, and each pick is kept as
    /// GusetId.
    /// </summary>
    public int RndomGuest()
    {
        if (mRndGuestList.Count == 0)
        {
            for (int id = 1001; id <= 1004; id++)
            {
                mRndGuestList.Add(id);
            }
        }

        mGuestId = mRndGuestList[mRndGuestIndex];
        mRndGuestIndex++;
        if (mRndGuestIndex >= mRndGuestList.Count)
        {
            mRndGuestIndex = 0;
        }

        return mGuestId;
    }

    public Dictionary<string, DataValue> Data
    {
        get { return mData; }
    }

    /// <summary>
    /// 结果菜的容器
    /// </summary>
    public GameObject ResultContainer
    {
        // Looked up by name on every access, so it is null until CreateContainer runs;
        // GameObject.Find only sees active objects.
        get { return GameObject.Find("_ResultContainer"); }
    }

    public void CreateContainer()
    {
        if (ResultContainer == null)
        {
            var container = new GameObject("_ResultContainer");
            // The container is kept across scene loads, so finished dishes parented to it survive
            // the move to later scenes.
            UnityEngine.Object.DontDestroyOnLoad(container);
        }
           
    }

    public void PushResult(GameObject result)
    {
        CreateContainer();
        result.transform.parent = this.ResultContainer.transform;
    }

    public void RemoveResult()
    {
        var cont = this.ResultContainer;
        if (cont != null)
        {
            for (int i = 0; i < cont.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays steady during
                // the loop; DetachChildren then empties the container at once, so
                // QueryResultFoodCount returns 0 straight away.
                GameObject.Destroy(cont.transform.GetChild(i).gameObject);
            }
            cont.transform.DetachChildren();
        }
 
    }

    public int QueryResultFoodCount()
    {
        int count = 0;
        var cont = this.ResultContainer;
        if (cont != null)
        {
           count = cont.transform.childCount;
        }
        return count;
    }

    #region Query and modify user's data
    /// <summary>
    /// Gets the chef level,
    /// Chef Level, used to level the menu.
    /// </summary>
    /// <value>The chef level.</value>
    public int ChefLevel 
    { 
        get 
        {
           return (int)Singleton<UserData>.Instance.GetValue("ChefLevel", 1);
        }
    }

    /// <summary>
    /// Gets the health count.
    /// </summary>
    /// <value>The health count.</value>
    public int HeartCount 
    {
        get
        {
            return (int)Singleton<UserData>.Instance.GetValue("HeartCount", 0);
        }
    }

    /// <summary>
    /// 增加爱心
    /// </summary>
    /// <param name="count">Count.</param>
    public bool AddHeart(int count = 1)
    {
        // The chef gains at most one level per call. At max level, hearts reset to 0 and no event
        // fires. Otherwise, reaching the current level's need raises the level and carries the
        // surplus: at level 2 needing 5 and holding 4, adding 3 gives 7, which yields level 3 with
        // 2 hearts. Returns true only when the level rose.
        bool leveledUp = false;
        int hc = HeartCount;
        hc += count;

        //查询当前级别需要爱心数
        var tem = LevelUpTemplate.Tem(ChefLevel.ToString());
        if (tem.IsMaxLevel)
        {
            Singleton<UserData>.Instance.SetValue("HeartCount", 0);
        }
        else if (hc >= tem.HeartCount)
        {
            Singleton<UserData>.Instance.SetValue("ChefLevel", ChefLevel + 1);
            // ChefLevel is read again after the write, so this checks the template of the new
            // level; reaching max level clears the carried hearts.
            if (LevelUpTemplate.Tem(ChefLevel.ToString()).IsMaxLevel)
            {
                Singleton<UserData>.Instance.SetValue("HeartCount", 0);
            }
            else
            {
                Singleton<UserData>.Instance.SetValue("HeartCount", hc - tem.HeartCount);
            }
            if (OnChefLevelUp != null)
            {
                OnChefLevelUp(ChefLevel, HeartCount);
            }
            leveledUp = true;
        }
        else
        {
            Singleton<UserData>.Instance.SetValue("HeartCount", hc);
            if (OnHeartUp != null)
            {
                OnHeartUp(ChefLevel, HeartCount);
            }
        }

        return leveledUp;

    }
    #endregion


    /// <summary>
    /// 水果颜色根据ID转换
    /// </summary>
    /// <returns>The fruit color.</returns>
    /// <param name="fruitId">Fruit identifier.</param>
    public Color QueryFruitColor(int fruitId)
    {
        // Ids 1 to 5 map to fixed colours; any other id falls back to red.
        Color clr = Color.red;
        switch (fruitId)
        {
            case 1: clr = new Color32(247, 100, 106, 255); break;
            case 2: clr = new Color32(203, 239, 82, 255); break;
            case 3: clr = new Color32(250, 200, 70, 255); break;
            case 4: clr = new Color32(230, 230, 100, 255); break;
            case 5: clr = new Color32(250, 218, 214, 255); break;
        }
        return clr;
    }

    /// <summary>
    /// 根据浇汁ID转成颜色
    /// </summary>
    /// <returns>The sauce color.</returns>
    /// <param name="sauceId">Sauce identifier.</param>
    public Color QuerySauceColor(int sauceId)
    {
        // Sauces use the same pattern: ids 1 to 5 get fixed colours, any other id gets red.
        Color clr = Color.red;
        switch (sauceId)
        {
            case 1: clr = new Color32(135, 214, 255, 255); break;
            case 2: clr = new Color32(255, 140, 165, 255); break;
            case 3: clr = new Color32(240, 72, 57, 255); break;
            case 4: clr = new Color32(132, 224, 120, 255); break;
            case 5: clr = new Color32(255, 195, 96, 255); break;
        }
        return clr;
    }

    #endregion
}
