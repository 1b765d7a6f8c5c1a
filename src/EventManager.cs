using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Custom class for custom UnityEvent which passes EventParam type as argument
/// </summary>
[System.Serializable]
public class UnityEventCustom : UnityEvent<EventParam>
{

}

/// <summary>
/// Commonly used args by Game Events. Pass as parameter when calling Trigger Event by user.
/// Extend this class to pass as required.
/// </summary>
public class EventParam
{
    public object data;
    public object data2;
    public object key;
}

/// <summary>
/// Event Manager class
/// </summary>
public class EventManager : MonoBehaviour
{
    private Dictionary<object, UnityEventCustom> eventDictionary;

    private static EventManager eventManager;

    /// <summary>
    /// Found lazily in the scene on first use; when none exists this returns null and
    /// RegisterListener throws.
    /// </summary>
    public static EventManager Instance
    {
        get
        {
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;
                if (eventManager)
                {
                    eventManager.Init();
                }
            }
            return eventManager;
        }
    }

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<object, UnityEventCustom>();
        }
    }

    /// <summary>
    /// Add a listener method for the Event name.
    /// The method should have valid signature as defined by UnityEventCustom class.
    /// i.e. It should accept one EventParam parameter.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="listener"></param>
    public static void RegisterListener(object key, UnityAction<EventParam> listener)
    {
        UnityEventCustom trigger = null;
        // Listeners for one key share a single event, so adding the same method twice calls it
        // twice.
        if (Instance.eventDictionary.TryGetValue(key, out trigger))
        {
            trigger.AddListener(listener);
        }
        else
        {
            trigger = new UnityEventCustom();
            trigger.AddListener(listener);
            Instance.eventDictionary.Add(key, trigger);
        }
    }

    /// <summary>
    /// Remove Listener Method for the Event Name.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="listener"></param>
    public static void RemoveListener(object key, UnityAction<EventParam> listener)
    {
        // Skips lookup when no manager was ever found, so disabling objects during shutdown does
        // not search the scene again.
        if (eventManager == null)
        {
            return;
        }

        UnityEventCustom trigger = null;
        if (Instance.eventDictionary.TryGetValue(key, out trigger))
        {
            trigger.RemoveListener(listener);
        }
    }

    /// <summary>
    /// FIres the event associated with the passed key. Pass along data.
    /// Any Event triggered from anywhere will be captured by all the methods added as its listeners.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="param"></param>
    public static void TriggerEvent(object key, object param = null, object param2 = null)
    {
        UnityEventCustom thisEvent = null;

        EventParam param_event = new EventParam();
        param_event.data = param;
        param_event.data2 = param2;
        param_event.key = key;

        // Triggering without a manager or without listeners for the key does nothing.
        if (Instance != null)
        {
            if (Instance.eventDictionary.TryGetValue(key, out thisEvent))
            {
                thisEvent.Invoke(param_event);
            }
        }
    }
}
