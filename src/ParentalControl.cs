using UnityEngine;
using System.Collections.Generic;

// Parents' gate: a multiplication a young child can't work out, three choices and a close button.
// No prefab is shipped for it, so it builds its few widgets in code under "UI Root".
public class ParentalControl: MonoBehaviour {

	public delegate void EventTested(bool IsPassed);

	protected const int ANSWER_COUNT = 3;

	protected EventTested mCallback;
	protected bool mIsTested = false;

	/// <summary>
	/// Shows the gate; callback runs exactly once: true on the right answer, false on a wrong one
	/// or on close.
	/// </summary>
	public static void Popup(EventTested callback)
	{
		GameObject root = GameObject.Find("UI Root");
		GameObject go = new GameObject("ParentalControl");
		if(root != null)
		{
			go.transform.parent = root.transform;
			go.layer = root.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		// Drawn over the other dialogs.
		go.AddComponent<UIPanel>().depth = 100;
		go.AddComponent<ParentalControl>().Init(callback);
	}

	protected void Init(EventTested callback)
	{
		mCallback = callback;
		Common.PlaySoundEffect("Common:popup");

		// A screen-wide mask takes the touches meant for what lies behind the gate.
		UIWidget mask = NGUITools.AddChild<UIWidget>(gameObject);
		mask.name = "Mask";
		mask.width = 4096;
		mask.height = 4096;
		mask.gameObject.AddComponent<BoxCollider>().size = new Vector3(mask.width, mask.height, 1);

		int a = Random.Range(3, 10);
		int b = Random.Range(3, 10);
		int answer = a * b;
		AddLabel("Question", a + " x " + b + " = ?", new Vector3(0, 200, 0));

		// Wrong choices are neighbouring products, so they look plausible; all choices differ.
		List<int> choices = new List<int>();
		choices.Add(answer);
		while(choices.Count < ANSWER_COUNT)
		{
			int d = Random.Range(0, 2) == 0 ? -1 : 1;
			int wrong = Random.Range(0, 2) == 0 ? (a + d) * b : a * (b + d);
			if(!choices.Contains(wrong))
			{
				choices.Add(wrong);
			}
		}
		// The right one goes to a random slot.
		int slot = Random.Range(0, ANSWER_COUNT);
		choices[0] = choices[slot];
		choices[slot] = answer;

		for(int i = 0; i < ANSWER_COUNT; i++)
		{
			bool isRight = choices[i] == answer;
			AddButton("Answer" + i, choices[i].ToString(), new Vector3((i - 1) * 250, -50, 0), delegate() {
				Finish(isRight);
			});
		}
		AddButton("Close", "X", new Vector3(400, 350, 0), delegate() {
			Finish(false);
		});
	}

	protected UILabel AddLabel(string name, string text, Vector3 pos)
	{
		UILabel label = NGUITools.AddChild<UILabel>(gameObject);
		label.name = name;
		label.text = text;
		label.fontSize = 80;
		label.width = 200;
		label.height = 100;
		label.depth = 1;
		label.transform.localPosition = pos;
		return label;
	}

	protected void AddButton(string name, string text, Vector3 pos, EventDelegate.Callback onClick)
	{
		UILabel label = AddLabel(name, text, pos);
		label.gameObject.AddComponent<BoxCollider>().size = new Vector3(label.width, label.height, 1);
		label.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
	}

	protected void Finish(bool isPassed)
	{
		if(mIsTested)
			return;
		mIsTested = true;
		Common.PlaySoundEffect("Common:close");
		Destroy(gameObject);
		if(mCallback != null)
		{
			mCallback(isPassed);
		}
	}

	// Taken down unanswered (e.g. by a level load): that counts as a close.
	void OnDestroy()
	{
		if(!mIsTested)
		{
			mIsTested = true;
			if(mCallback != null)
			{
				mCallback(false);
			}
		}
	}
}
