/*
 * Spawns a short-lived coloured splash decal. Generate creates it under the Art object and sets
 * its colour and duration before Start runs. Start turns it randomly about the vertical, grows it
 * from almost nothing to a random size, and schedules OnRemove. OnRemove shrinks the decal, then
 * destroys its material copy and the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class JamDipProjector : MonoBehaviour {
    protected Projector mProjector;

    public float Duration = 5;
    public Color JamColor = Color.red;

	void Start () 
    {
        mProjector = gameObject.GetComponent<Projector>();

        mProjector.transform.rotation = Quaternion.Euler(90, 0, Random.Range(0, 360));
        // A projector's material is the shared asset, so each splash colours its own copy.
        mProjector.material = new Material(mProjector.material);
        mProjector.material.color = JamColor;

        mProjector.orthographicSize = 0.001f;
        HOTween.To(mProjector,0.3f,"orthographicSize",Random.Range(0.03f , 0.06f),false , EaseType.EaseOutBack , 0.0f);
        // Removal comes at a random time between half and all of Duration, e.g. 2.5 to 5 s for the
        // default.
        Invoke("OnRemove", Random.Range(Duration/2f,Duration));
        
	}

    protected void OnRemove()
    {
        TweenParms tp = new TweenParms();
        tp.Prop("orthographicSize", 0.001f);
        tp.Ease(EaseType.EaseInBack);
        tp.OnComplete(delegate() { Destroy(mProjector.material); Destroy(gameObject); });
        HOTween.To(mProjector, 0.3f, tp);
    }

    public static void Generate(Vector3 position, Color color, float duration = 5)
    {
        var gb = WJUtils.InstantiatePrefab("Projectors/JamDip", GameObject.Find("Art") , true);
        var jp = gb.AddComponent<JamDipProjector>();
        jp.Duration = duration;
        jp.transform.position = position;
        jp.JamColor = color;
    }
}
