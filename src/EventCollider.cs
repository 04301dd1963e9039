using UnityEngine;

/// <summary>
/// Passes on a collision that the sender's collider received.
/// </summary>
public delegate void EventCollider(GameObject sender, Collision collision);
