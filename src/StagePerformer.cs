/*
 * Runs a state machine of named stages. Stages are registered by name. SetNextStage queues a
 * change, and the next Update applies it: the target gets LastStage and a TickTime of 0, the old
 * stage exits and the new one enters, with no update tick in that frame. On other frames the
 * current stage gains deltaTime and gets its update call. "None" stands for no stage, and asking
 * for "None" exits the current stage at once.
 */
using UnityEngine;
using System.Collections.Generic;

//逻辑阶段调度器
public class StagePerformer
{
    protected Stage mCurStage;
    protected string mNextStage = "None";
    protected Dictionary<string, Stage> mStages = new Dictionary<string, Stage>();

    public void Clear()
    {
        mCurStage = null;
        mNextStage = "None";
        mStages.Clear();
    }

    public void Update()
    {
        // Indexing a name that was never added, or that was removed, throws.
        if (mNextStage != "None")
        {
            //进行阶段切换
            mStages[mNextStage].LastStage = mCurStage == null ? "None" : mCurStage.Name;
            mStages[mNextStage].TickTime = 0;

            // The queued name is saved and restored around the exit call, so any change to
            // mNextStage made during the exit call is overwritten.
            string next = mNextStage;
            if (mCurStage != null) mCurStage.OnNotifyExit();

            mNextStage = next;
            mCurStage = mStages[mNextStage];
            mNextStage = "None";

            mCurStage.OnNotifyEnter();
        }
        else
        {
            if (mCurStage != null)
            {
                mCurStage.TickTime += Time.deltaTime;
                mCurStage.OnNotifyUpdate();
            }
        }
    }

    public Stage Add(string name, Stage stage)
    {
        stage.Name = name;
        stage.Performer = this;

        // Dictionary.Add throws when the name is already registered.
        mStages.Add(name, stage);

        return stage;
    }

    public Stage Add(string name, EventStage onEnter, EventStage onUpdate, EventStage onExit)
    {
        Stage stage = new Stage();
        stage.OnEnter += onEnter; ;
        stage.OnUpdate += onUpdate;
        stage.OnExit += onExit;
        return Add(name, stage);
    }

    public void Remove(string name)
    {
        mStages.Remove(name);
    }

    public string GetCurStage(){
		return mCurStage == null ? "None" : mCurStage.Name;
    }

	public Stage GetCurStageInstance()
	{
		return mCurStage;
	}

    public void SetNextStage(string name)
    {
        // Asking for the current stage does nothing. This also means "None" is ignored when no
        // stage is active.
        if (name == GetCurStage())
            return;

        mNextStage = name;

        if (mNextStage == "None")
        {
            if (mCurStage != null)
            {
                mCurStage.OnNotifyExit();
            }
            
            mNextStage = "None";
            mCurStage = null;
        }
    }
}
