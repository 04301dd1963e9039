/*
 * Shows a modal message with either Yes/No or a single OK button, and reports the pressed button
 * through an optional callback. ShowDialog instantiates the prefab under UI Root, Init sets the
 * text and button visibility, and Show or DoShow animates it in. Hide animates it out and destroys
 * the object.
 */
using UnityEngine;

using Holoville.HOTween;

public class MessageBoxDialog: MonoBehaviour {

	public enum MessageBoxType
	{
		YesNo,
		OK
	}

	public enum MessageBoxResult
	{
		Yes,
		No,
		OK
	}

	public delegate void OnMessageBoxCallbackDelegate(MessageBoxResult result);
	public UILabel	LabelText;
	public UIButton	ButtonYes;
	public UIButton	ButtonNo;
	public UIButton ButtonOK;
	public UISprite Mask;

	private OnMessageBoxCallbackDelegate m_callback = null;

	public static void ShowMessageYesNo(string text, OnMessageBoxCallbackDelegate callback = null, float delay = 0)
	{
		ShowDialog(MessageBoxType.YesNo, text, callback, delay);
	}
	
	public static void ShowMessage(string text, OnMessageBoxCallbackDelegate callback = null, float delay = 0)
	{
		ShowDialog(MessageBoxType.OK, text, callback, delay);
	}

	private static void ShowDialog(MessageBoxType mtype, string text, OnMessageBoxCallbackDelegate callback, float delay)
	{
		GameObject root = GameObject.Find("UI Root");
		GameObject go = NGUITools.AddChild (root, Resources.Load ("UI/Base1/Prefabs/MessageBox") as GameObject);
		MessageBoxDialog diag  = go.GetComponent<MessageBoxDialog>();
		// Shifted 400 units along negative z, the same offset the ad mask uses.
		go.transform.localPosition -= Vector3.forward * 400;
		diag.Init(mtype, text, callback);
		diag.Show(delay);
	}
	
	public void Init(MessageBoxType mtype, string text, OnMessageBoxCallbackDelegate callback)
	{
		m_callback = callback;
		LabelText.text = text;
		ButtonYes.gameObject.SetActive(mtype == MessageBoxType.YesNo);
		ButtonNo.gameObject.SetActive(mtype == MessageBoxType.YesNo);
		ButtonOK.gameObject.SetActive(mtype == MessageBoxType.OK);
	}

	public void Show(float delay)
	{
		// With a delay, Content stays hidden until Invoke runs DoShow by name.
		if(delay <= 0) {
			DoShow();
		} else {
			GameObject content = transform.Find("Content").gameObject;
			content.gameObject.SetActive(false);
			this.Invoke("DoShow", delay);
		}
	}

	private void DoShow() {
		Common.PlaySoundEffect("Common:popup");
		UIWidget content = transform.Find("Content").gameObject.GetComponent<UIWidget>();
		content.gameObject.SetActive(true);
		content.alpha = 1;
		// Content grows from 1% scale to full with an overshooting ease while the mask fades to
		// 0.4 alpha, both over 0.4 s.
		content.transform.localScale = Vector3.one * 0.01f;
		Mask.alpha = 0;
		HOTween.To(Mask,0.4f,"alpha",0.4f);
		HOTween.To(content.transform,0.4f,"localScale",Vector3.one,false,EaseType.EaseOutBack,0);
	}
	
	public void Hide()
	{
		Common.PlaySoundEffect("Common:close");
		// Disabling every button collider blocks clicks during the closing tween, so only the
		// first click reaches the callback.
		ButtonYes.collider.enabled = false;
		ButtonNo.collider.enabled = false;
		ButtonOK.collider.enabled = false;

		UIWidget content = transform.Find("Content").gameObject.GetComponent<UIWidget>();
		HOTween.To(Mask,0.4f,"alpha",0);
		// The object is destroyed only when the shrink completes.
		HOTween.To(content.transform,0.4f,new TweenParms().Prop("localScale",Vector3.one*0.01f).Ease(EaseType.EaseInBack).OnComplete(()=>GameObject.Destroy(gameObject)));
	}
	
	public void OnButtonClick()
	{
		// Hide starts first, so the callback runs while the box is still animating out.
		Hide();

		string name = UIButton.current.name;
		if(name == "Yes")
		{
			if(m_callback != null)
			{
				m_callback(MessageBoxResult.Yes);
			}
		}
		else if(name == "No")
		{
			if(m_callback != null)
			{
				m_callback(MessageBoxResult.No);
			}
		}
		else if(name == "Ok")
		{
			if(m_callback != null)
			{
				m_callback(MessageBoxResult.OK);
			}
		}
		else
		{
			// Any unmatched button name reports OK, so the OK button works whether or not its name
			// is exactly "Ok".
			if(m_callback != null)
			{
				m_callback(MessageBoxResult.OK);
			}			
		}
	}
}
