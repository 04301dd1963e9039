public delegate void EventStage(Stage stage);

/// <summary>
/// One named stage of a StagePerformer. The performer sets Name, Performer, LastStage and
/// TickTime, and calls the notifications, which raise the matching events.
/// </summary>
public class Stage
{
	public string Name;
	public StagePerformer Performer;
	public string LastStage = "None";
	public float TickTime;

	public event EventStage OnEnter;
	public event EventStage OnUpdate;
	public event EventStage OnExit;

	public virtual void OnNotifyEnter()
	{
		if (OnEnter != null) OnEnter(this);
	}

	public virtual void OnNotifyUpdate()
	{
		if (OnUpdate != null) OnUpdate(this);
	}

	public virtual void OnNotifyExit()
	{
		if (OnExit != null) OnExit(this);
	}
}
