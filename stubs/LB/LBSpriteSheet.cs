// Stand-in for the game maker's Unity component library (LB*): LBSpriteSheet, an animated sprite-sheet surface.
using UnityEngine;

/// <summary>Holds its wave frequency; nothing is animated.</summary>
public class LBSpriteSheet : MonoBehaviour
{
	public float WaveFrequency;
}
