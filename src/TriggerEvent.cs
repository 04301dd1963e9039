/*
 * Relays Unity's trigger and collision callbacks on this GameObject to C# events, so another
 * component can react to a collider it does not own. PourController subscribes to the trigger
 * events. Each handler raises its event only when it has subscribers.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using UnityEngine;
public class TriggerEvent : MonoBehaviour
{
    public delegate void EventTriggerEnter(Collider collider);
    public event EventTriggerEnter OnEventTriggerEnter;
    public delegate void EventTriggerStay(Collider collider);
    public event EventTriggerStay OnEventTriggerStay;
    public delegate void EventTriggerExit(Collider collider);
    public event EventTriggerExit OnEventTriggerExit;
    public delegate void EventCollisionEnter(Collision collider);
    public event EventCollisionEnter OnEventCollisionEnter;
    public delegate void EventCollisionStay(Collision collider);
    public event EventCollisionStay OnEventCollisionStay;
    public delegate void EventCollisionExit(Collision collider);
    public event EventCollisionExit OnEventCollisionExit;




    /// <summary>
    /// Unity calls this by its message name when another collider enters this trigger; the null
    /// check skips raising an event nobody subscribed to.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (OnEventTriggerEnter != null)
        {
            OnEventTriggerEnter(other);
        }
    }
    /// <summary>
    /// Unity calls this on each physics step while the colliders overlap; the pour logic relies on
    /// that repetition.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (OnEventTriggerStay != null)
        {
            OnEventTriggerStay(other);
        }
    }
    /// <summary>
    /// Raised once when the other collider leaves, which is where the pour is undone.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (OnEventTriggerExit != null)
        {
            OnEventTriggerExit(other);
        }
    }
    /// <summary>
    /// Collision callbacks come from Unity only for non-trigger contacts, unlike the three trigger
    /// relays above.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (OnEventCollisionEnter != null)
        {
            OnEventCollisionEnter(other);
        }
    }
    private void OnCollisionStay(Collision other)
    {
        if (OnEventCollisionStay != null)
        {
            OnEventCollisionStay(other);
        }
    }
    private void OnCollisionExit(Collision other)
    {
        if (OnEventCollisionExit != null)
        {
            OnEventCollisionExit(other);
        }
    }
}
