using UnityEngine;

// A hint finger: the finger sprite, transparent until a ShowPrompt fades it in.
public class FingerPromptObject: PromptObject {

	protected override void Init()
	{
		AddPromptIcon("UI/P004/Atlas/P004", "cow_hand");
		mPromptIcon.color = new Color(1, 1, 1, 0);
	}
}
