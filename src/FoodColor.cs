/*
 * Stores one public colour on a game object, with a preset default.
 */
using UnityEngine;

public class FoodColor : MonoBehaviour {
    public Color Color = new Color(0.6f / 1f, 1f, 0, 1);
}
