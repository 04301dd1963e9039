/*
 * Drives the drag, popup and entity components through UICamera notifications and timed frame
 * runs. NewScene loads a fresh level and adds a tagged main camera at z -10, so screen touches map
 * to world positions and objects from earlier tests are gone. The drag tests move a touch 200 px
 * right and then check either the event order with the return home, or that the object stays put
 * when release is handled or the component is disabled. The popup test reads the scale of the
 * child object and the order of its hooks. The entity test counts completion events.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	static GameObject NewScene()
	{
		// Loading the level clears leftover objects; one step lets the load run before the camera
		// is made.
		Application.LoadLevel("Test");
		EngineLoop.Step(0.02f);
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}

	[Fact]
	public void ADraggedObjectReportsInOrderAndGoesBack()
	{
		NewScene();
		DragObject drag = new GameObject("Item").AddComponent<DragObject>();
		List<string> events = new List<string>();
		drag.OnTouchBegin += sender => { events.Add("TouchBegin"); return false; };
		drag.OnMoveBegin += sender => { events.Add("MoveBegin"); return false; };
		drag.OnMoving += (sender, delta) => { events.Add("Moving"); return false; };
		drag.OnMoveEnd += sender => { events.Add("MoveEnd"); return false; };
		drag.OnTouchEnd += sender => { events.Add("TouchEnd"); return false; };
		drag.OnGoBack += sender => { events.Add("GoBack"); return false; };

		// The touch position is set before the press and moved 200 px along x before OnDrag,
		// matching the delta passed.
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(768, 1024) };
		UICamera.Notify(drag.gameObject, "OnPress", true);
		UICamera.currentTouch.pos = new Vector2(968, 1024);
		UICamera.Notify(drag.gameObject, "OnDrag", new Vector2(200, 0));
		// The object follows the touch during the drag, before any release.
		Assert.True(drag.transform.position.x > 0.5f);
		UICamera.Notify(drag.gameObject, "OnPress", false);
		// The TouchEnd handler returns false, so the object goes back, and half a second lets it
		// settle at local zero with unit scale.
		EngineLoop.Run(0.5f);

		Assert.Equal(new[] { "TouchBegin", "MoveBegin", "Moving", "MoveEnd", "TouchEnd", "GoBack" }, events);
		Assert.True(drag.transform.localPosition == Vector3.zero);
		Assert.True(drag.transform.localScale == Vector3.one);
	}

	[Fact]
	public void AHandledReleaseOrADisabledObjectStaysPut()
	{
		NewScene();
		DragObject drag = new GameObject("Item").AddComponent<DragObject>();
		// Returning true from TouchEnd leaves the object where it was dropped, with no return.
		drag.OnTouchEnd += sender => true;
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(768, 1024) };
		UICamera.Notify(drag.gameObject, "OnPress", true);
		UICamera.currentTouch.pos = new Vector2(968, 1024);
		UICamera.Notify(drag.gameObject, "OnDrag", new Vector2(200, 0));
		UICamera.Notify(drag.gameObject, "OnPress", false);
		EngineLoop.Run(0.5f);
		Vector3 dropped = drag.transform.localPosition;
		Assert.True(dropped.x > 0.5f);

		// A disabled component ignores both press and drag.
		drag.enabled = false;
		UICamera.Notify(drag.gameObject, "OnPress", true);
		UICamera.currentTouch.pos = new Vector2(768, 1024);
		UICamera.Notify(drag.gameObject, "OnDrag", new Vector2(-200, 0));
		Assert.True(drag.transform.localPosition == dropped);
	}

	[Fact]
	public void AnObjectDisabledWhileDraggedDropsTheTouch()
	{
		NewScene();
		DragObject drag = new GameObject("Item").AddComponent<DragObject>();
		drag.IsSmoothMove = true;
		// Disabling during the first move drops the touch, so the release is lost and the object
		// still ends at zero after it is enabled again.
		drag.OnMoving += (sender, delta) => { sender.enabled = false; return false; };
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(768, 1024) };
		UICamera.Notify(drag.gameObject, "OnPress", true);
		UICamera.currentTouch.pos = new Vector2(968, 1024);
		UICamera.Notify(drag.gameObject, "OnDrag", new Vector2(200, 0));
		UICamera.Notify(drag.gameObject, "OnPress", false);
		drag.enabled = true;
		EngineLoop.Run(0.5f);
		Assert.True(drag.transform.localPosition == Vector3.zero);
	}

	class Box : PopupBoxBase
	{
		public List<string> Events = new List<string>();
		protected override void OnBeginShow() { Events.Add("BeginShow"); }
		protected override void OnShowedOver() { Events.Add("ShowedOver"); }
		protected override void OnHidedOver() { Events.Add("HidedOver"); }
	}

	[Fact]
	public void APopupBoxShowsAndHidesThroughItsHooks()
	{
		NewScene();
		GameObject go = new GameObject("Dialog");
		// Only the Content child is scaled: it is below 0.1 just after Show and at one after half
		// a second.
		GameObject content = new GameObject("Content");
		content.transform.parent = go.transform;
		Box box = go.AddComponent<Box>();
		box.Show(0, () => box.Events.Add("shown"));
		Assert.True(content.transform.localScale.x < 0.1f);
		EngineLoop.Run(0.5f);
		Assert.True(content.transform.localScale == Vector3.one);
		box.Hide(() => box.Events.Add("hidden"));
		EngineLoop.Run(0.5f);
		// In both directions the subclass hook runs before the caller's callback.
		Assert.Equal(new[] { "BeginShow", "ShowedOver", "shown", "HidedOver", "hidden" }, box.Events);
		// Hide destroys the dialog, and a destroyed object compares equal to null.
		Assert.True(go == null);
	}

	[Fact]
	public void AnEntityReportsACompletedAnimationOnce()
	{
		NewScene();
		GameObject go = new GameObject("Chef");
		go.AddComponent<Animation>();
		Entity entity = go.AddComponent<Entity>();
		List<string> events = new List<string>();
		entity.OnAnimationCompleted += () => events.Add("completed");
		entity.OnAnimationCompletedWithName += (name, sender) => events.Add(name);
		entity.PlayAnimation("cook", 0.1f, 0.9f);
		EngineLoop.Run(0.2f);
		// Each event fires once, the plain one before the named one.
		Assert.Equal(new[] { "completed", "cook" }, events);
	}
}
