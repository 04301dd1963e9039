/*
 * Shows the dish-complete panel. Show spawns the prefab under the UI root and attaches this
 * component. Its Start builds a chef and a pot under the animation node and plays their finish
 * animation. It then pops the node from zero to scale 400 with an overshoot ease and fades the
 * backdrop to 0.6 alpha.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameCompletePanel : MonoBehaviour {
    protected Entity mPot;
    protected Entity mChef;

    protected UISprite mBack;
    protected GameObject mAnimationNode;
   
    
    public static void Show()
    {
        WJUtils.InstantiatePrefab("UI/Base/Prefabs/GameCompletePanel", GameObject.Find("UI Root"), true).AddComponent<GameCompletePanel>();
    }

    void Start ()
    {
        mAnimationNode = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "AnimationNode");
        mBack = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Back").GetComponent<UISprite>();

        mChef = WJUtils.InstantiatePrefab("Entity/Characters/Prefab/CH_chef01", mAnimationNode, true).AddComponent<Entity>();
        mPot = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_foodPot", mAnimationNode, true).AddComponent<Entity>();

        // Of the five chef variants, only the one matching ChefLevel stays active; a level outside
        // 1 to 5 leaves none shown.
        for(int i = 1 ; i <= 5 ;i++)
        {
            WJUtils.FindGameObjectByName(mChef.gameObject , "CH_Chef0" + i.ToString()).SetActive(Singleton<GameManager>.Instance.ChefLevel == i);
        }
        mChef.PlayAnimation("food_ok",0.1f,0.9f);
        mPot.PlayAnimation("food_ok", 0.1f, 0.9f);

        mAnimationNode.transform.localScale = Vector3.zero;
        TweenParms tp = new TweenParms();
        tp.Prop("localScale", Vector3.one * 400);
        tp.Ease(EaseType.EaseOutBack);
        HOTween.To(mAnimationNode.transform , 0.4f , tp);

        mBack.alpha = 0;
        HOTween.To(mBack, 0.3f, "alpha", 0.6f);
    }
	
}
