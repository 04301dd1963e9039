/*
 * Renders the camera image through a material showing one random tile of a Textures_X by
 * Textures_Y atlas, fading its color in on enable and, when time is positive, fading it out after
 * time seconds before disabling itself.
 */
using UnityEngine;

using Holoville.HOTween;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraEffect : MonoBehaviour {
    public float time;
    public float x_offset;
    public float y_offset;
    public int x;
    public int y;
    public Material material;
    public int Textures_X = 1;
    public int Textures_Y = 1;

    void Start(){
        if (!SystemInfo.supportsImageEffects){
            enabled = false;
        } 
    }

    void OnEnable(){
        if(material != null){
            // The integer Random.Range excludes its max, so x is 0 to Textures_X-1 and the
            // rounding leaves it unchanged.
            x = Mathf.RoundToInt(Random.Range(0, Textures_X));
            y = Mathf.RoundToInt(Random.Range(0, Textures_Y));

            // The offset is the tile's left edge in UV space: Textures_X=4 and x=2 give 0.5.
            x_offset = 1f/Textures_X*x;
            y_offset = 1f/Textures_Y*y;

            material.mainTextureOffset = new Vector2(x_offset, y_offset);
            material.SetFloat("_RefractTexTiling", UnityEngine.Random.Range(0.6f, 1.2f));

            HOTween.To(material, 1f, "color", new Color (1f,1f,1f,1f));
            
            if (time > 0){
                Invoke("DisableThis", time);
            }
        }
    }

    public void DisableThis(){
        TweenParms parms = new TweenParms();
        // The component is disabled only after the alpha fade completes, so the effect stays
        // visible while it fades out.
        parms.Prop("color", new Color (1f,1f,1f,0f)).OnComplete(()=> {
            this.enabled = false;
        });
        HOTween.To(material, 1f, parms);
    }


    void OnRenderImage (RenderTexture source, RenderTexture destination){
        Graphics.Blit(source, destination, material);
    }
}
