// Stand-in for the Android/iOS native plugin's event base: EventDispatcher (listeners by event name,
// with or without a CEvent argument), CEvent, and Singletone<T> (one component of T, found or made).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
    public string name;
    public object data;
    public EventDispatcher dispatcher;

    public CEvent(string name, object data, EventDispatcher dispatcher)
    {
        this.name = name;
        this.data = data;
        this.dispatcher = dispatcher;
    }
}

public class EventDispatcher : MonoBehaviour
{
    private readonly Dictionary<string, List<EventHandlerFunction>> _listeners = new Dictionary<string, List<EventHandlerFunction>>();
    private readonly Dictionary<string, List<DataEventHandlerFunction>> _dataListeners = new Dictionary<string, List<DataEventHandlerFunction>>();

    public void addEventListener(string eventName, EventHandlerFunction handler)
    {
        Add(_listeners, eventName, handler);
    }

    public void addEventListener(string eventName, DataEventHandlerFunction handler)
    {
        Add(_dataListeners, eventName, handler);
    }

    public void removeEventListener(string eventName, EventHandlerFunction handler)
    {
        List<EventHandlerFunction> list;
        if (_listeners.TryGetValue(eventName, out list)) list.Remove(handler);
    }

    public void removeEventListener(string eventName, DataEventHandlerFunction handler)
    {
        List<DataEventHandlerFunction> list;
        if (_dataListeners.TryGetValue(eventName, out list)) list.Remove(handler);
    }

    public void dispatch(string eventName)
    {
        dispatch(eventName, null);
    }

    /// <summary>
    /// Calls the listeners of eventName as they were at the call; a listener may remove itself.
    /// </summary>
    public void dispatch(string eventName, object data)
    {
        List<EventHandlerFunction> list;
        if (_listeners.TryGetValue(eventName, out list))
        {
            foreach (EventHandlerFunction handler in list.ToArray()) handler();
        }

        List<DataEventHandlerFunction> dataList;
        if (_dataListeners.TryGetValue(eventName, out dataList))
        {
            CEvent e = new CEvent(eventName, data, this);
            foreach (DataEventHandlerFunction handler in dataList.ToArray()) handler(e);
        }
    }

    public void clearEvents()
    {
        _listeners.Clear();
        _dataListeners.Clear();
    }

    /// <summary>
    /// Dispatches on the next frame, the way a native answer arrives after the call that asked.
    /// </summary>
    protected void dispatchNextFrame(string eventName, object data)
    {
        StartCoroutine(DispatchAfterFrame(eventName, data));
    }

    private IEnumerator DispatchAfterFrame(string eventName, object data)
    {
        yield return null;
        dispatch(eventName, data);
    }

    // A listener added twice is kept once.
    private static void Add<T>(Dictionary<string, List<T>> listeners, string eventName, T handler)
    {
        List<T> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<T>();
            listeners.Add(eventName, list);
        }

        if (!list.Contains(handler)) list.Add(handler);
    }
}

/// <summary>
/// The scene's one T: the one found in the scene, or a new GameObject named after T with T on it.
/// </summary>
public abstract class Singletone<T> : EventDispatcher where T : EventDispatcher
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }

            return _instance;
        }
    }
}
