/*
 * Builds a food cabinet of seven selectable cells and passes their choices on. FoodCabinet.Awake
 * attaches a FoodCabinetCell to each of Cell_1001 to Cell_1007, gives it its id and subscribes to
 * its events, then parks the cabinet just past the left screen edge. A touch on an unselected cell
 * selects it. The cabinet then resets every cell to Normal and reselects that one, so only one
 * stays selected. A click on a cell is passed up as a confirmation, and OpenDoor slides the
 * cabinet into view and swings the door the first time it is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodCabinetCell : DirtyObject
{
	/// <summary>
	/// Set by FoodCabinet right after AddComponent, before Start reads it to choose the Main_Food_
	/// prefab.
	/// </summary>
	public int FoodId{
		get ; set ;
	}
	
	public delegate void EventTriggerFood(FoodCabinetCell cell);
	
	public event EventTriggerFood OnSelectedFood;
	public event EventTriggerFood OnConfirmFood;
	
	
	public enum State{
		Normal,
		Selected,
	}
	
	/// <summary>
	/// Assigning the current state does nothing; only a real change calls Dirty.
	/// </summary>
	public State CurState{
		get{return mCurState;}
		set{
			if(mCurState != value){
				mCurState = value;
				this.Dirty();
			}
		}
	}
	
	protected State mCurState = State.Normal;
	protected GameObject mFood;
	protected GameObject mCookButton;
	protected DragObject mDragOject;
	
	float sEffectDuration = 0.4f;
	
	void Start ()
	{
		mDragOject = this.gameObject.AddComponent<DragObject>();
		mDragOject.CanDragMove = false;
		mDragOject.TouchEffectRotationBy = Vector3.zero;
		mDragOject.TouchEffectPositionBy = Vector3.zero;
		// A touch gives only an 8% scale pulse; the cell never moves or turns.
		mDragOject.TouchEffectScaleBy = Vector3.one * 0.08f;
		mDragOject.OnTouchBegin += OnTouchCellBegin;
		mDragOject.OnClick += OnClickCell;
		
		mFood = WJUtils.InstantiatePrefab("Entity/Items/Prefab/Main_Food_" + FoodId, this.gameObject, true);
		mCookButton = WJUtils.InstantiatePrefab("Entity/Items/Prefab/Cook", this.gameObject, true);
		// The cook button starts fully transparent and raised; Refresh fades it in and lowers it
		// on selection.
		mCookButton.renderer.material.color = new Color(1, 1, 1, 0);
		mCookButton.transform.localPosition = new Vector3(0, 0.15f, 0.2f);
		
		// Clears the inherited dirty flag once setup is done.
		mIsDirty = false;
	}
	
	protected override void Refresh()
	{
		// Input is off while animating, and the food tween turns it back on when it completes
		// after 0.4 s. Earlier tweens are killed so a quick reselect reverses from the current
		// pose.
		mDragOject.enabled = false;
		
		Holoville.HOTween.HOTween.Kill(mCookButton.renderer.material);
		Holoville.HOTween.HOTween.Kill(mCookButton.transform);
		Holoville.HOTween.HOTween.Kill(mFood.transform);
		if(mCurState == State.Selected){
			Holoville.HOTween.TweenParms _parm = new Holoville.HOTween.TweenParms();
			_parm.Prop("localPosition", Vector3.up * 0.03f);
			_parm.Ease(Holoville.HOTween.EaseType.EaseOutBack);
			_parm.OnComplete(delegate {
				mDragOject.enabled = true;
			});
			Holoville.HOTween.HOTween.To(mFood.transform, sEffectDuration, _parm);
			
			// Selected: the food lifts 0.03 and the button fades in and drops to y 0.06 within 0.2
			// s, then tilts to -30 degrees on x after a 0.2 s delay.
			Holoville.HOTween.HOTween.To(mCookButton.renderer.material, sEffectDuration / 2, "color", Color.white);
			Holoville.HOTween.HOTween.To(mCookButton.transform, sEffectDuration / 2, "localPosition", new Vector3(0, 0.06f, 0.2f));
			Holoville.HOTween.HOTween.To(mCookButton.transform, sEffectDuration / 2, "localRotation", new Vector3(-30, 0, 0), false, Holoville.HOTween.EaseType.EaseOutBack, sEffectDuration / 2);
		}else{
			Holoville.HOTween.TweenParms _parm = new Holoville.HOTween.TweenParms();
			_parm.Prop("localPosition", Vector3.zero);
			_parm.Ease(Holoville.HOTween.EaseType.EaseInBack);
			_parm.OnComplete(delegate {
				mDragOject.enabled = true;
			});
			Holoville.HOTween.HOTween.To(mFood.transform, sEffectDuration, _parm);
			// Normal reverses this: the button untilts, rises back to 0.15 and starts fading out
			// after about 0.13 s.
			Holoville.HOTween.HOTween.To(mCookButton.transform, sEffectDuration / 2, "localRotation", new Vector3(0, 0, 0), false, Holoville.HOTween.EaseType.EaseOutBack, 0);
			Holoville.HOTween.HOTween.To(mCookButton.transform, sEffectDuration / 2, "localPosition", new Vector3(0, 0.15f, 0.2f));
			Holoville.HOTween.HOTween.To(mCookButton.renderer.material, sEffectDuration / 2, "color", new Color(1, 1, 1, 0), false, Holoville.HOTween.EaseType.Linear, sEffectDuration / 3);
		}
		
		
	}
	
	protected bool OnTouchCellBegin(DragObject sender)
	{
		// Only a Normal cell reacts, and touching the selected cell returns false. The state is
		// set before the event fires; the cabinet's handler resets and reselects the cell, leaving
		// it Selected.
		if(this.CurState == State.Normal){
			this.CurState = State.Selected;
			sender.RemoveEventFocus();
			if(this.OnSelectedFood != null)
				this.OnSelectedFood(this);
			return true;
		}else{
			return false;
		}
	}
	
	protected bool OnClickCell(DragObject sender)
	{
		if(this.OnConfirmFood != null)
			this.OnConfirmFood(this);
		return false;
	}
}

public class FoodCabinet : MonoBehaviour
{
	public event FoodCabinetCell.EventTriggerFood OnSelectedFood;
	public event FoodCabinetCell.EventTriggerFood OnConfirmFood;
	
	protected GameObject mDoor;
	protected List<FoodCabinetCell> mCells;
	/// <summary>
	/// Guards OpenDoor so the sound and tweens run only once.
	/// </summary>
	protected bool mIsOpened = false;
	protected Vector3 mInitialPos = Vector3.zero;
	
	private void Awake()
	{		
		mDoor = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "PR_foodCabinet_02");
		
		mCells = new List<FoodCabinetCell>();
		for(int i = 1001; i <= 1007; ++i)
		{
			FoodCabinetCell _cell = WJUtils.FindGameObjectByName(this.gameObject, "Cell_"+i).AddComponent<FoodCabinetCell>();
			_cell.FoodId = i;
			_cell.OnConfirmFood += OnClickFood;
			_cell.OnSelectedFood += OnTouchFood;
			mCells.Add(_cell);
		}
		
		// Projects the cabinet to the screen and keeps its screen height and depth but moves x to
		// the left edge. It converts that back to the world, then shifts 0.3 further left, just
		// off screen.
		mInitialPos = Camera.main.WorldToScreenPoint(this.transform.position);
		mInitialPos = Camera.main.ScreenToWorldPoint(new Vector3(0, mInitialPos.y, mInitialPos.z)) + Vector3.left * 0.3f;
		this.transform.position = mInitialPos;
	}
	
	public void OpenDoor()
	{
		if(!mIsOpened){
			Common.PlaySoundEffect("Main:004");
			mIsOpened = true;
			Holoville.HOTween.HOTween.Kill(mDoor.transform);
			// The door swings to 120 degrees over 0.5 s after a 0.4 s delay, while the cabinet
			// slides to 0.3 right of its parked spot, onto the screen edge.
			Holoville.HOTween.HOTween.To(mDoor.transform, .5f, "localRotation", new Vector3(0, 120, 0), false, Holoville.HOTween.EaseType.Linear, .4f);
			
			
			Holoville.HOTween.HOTween.Kill(this.transform);
			Holoville.HOTween.HOTween.To(this.transform, .3f, "position", mInitialPos + Vector3.right * 0.3f);
		}
	}
	
	protected void OnTouchFood(FoodCabinetCell cell)
	{
		// The outer event fires before any state changes, so listeners still see the old
		// selection; resetting every cell and then selecting one leaves exactly one Selected.
		if(OnSelectedFood != null)
			OnSelectedFood(cell);
		for(int i = 0; i < mCells.Count; ++i)
		{
			mCells[i].CurState = FoodCabinetCell.State.Normal;
		}
		cell.CurState = FoodCabinetCell.State.Selected;
	}
	
	protected void OnClickFood(FoodCabinetCell cell)
	{
		if(OnConfirmFood != null)
			OnConfirmFood(cell);
	}
}
