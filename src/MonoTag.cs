using UnityEngine;

/// <summary>
/// A marker component: an object carrying it is picked out by GetComponent&lt;MonoTag&gt;().
/// </summary>
public class MonoTag : MonoBehaviour
{
}
