using System;
using System.Collections.Generic;

/// <summary>
/// App-wide event bus. Listeners are kept per event type and called synchronously, in the order
/// they were added, for events of exactly that runtime type. Listeners are never removed by their
/// owners: all of them go when their scene is left, and a listener whose owner is a destroyed
/// Unity object is skipped and dropped.
/// </summary>
public class EventManager
{
    public delegate void EventDelegate<T>(T e) where T : AppEvent;

    private class Listener
    {
        public object Target;
        public Action<AppEvent> Callback;
    }

    private static EventManager instance;

    public static EventManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }
    }

    private Dictionary<Type, List<Listener>> listeners;

    EventManager()
    {
        listeners = new Dictionary<Type, List<Listener>>();
    }

    public void AddListener<T>(EventDelegate<T> listener) where T : AppEvent
    {
        List<Listener> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Listener>();
            listeners.Add(typeof(T), list);
        }
        list.Add(new Listener { Target = listener.Target, Callback = e => listener((T)e) });
    }

    public void RemoveAllListeners()
    {
        listeners.Clear();
    }

    public void TriggerEvent(AppEvent e)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(e.GetType(), out list))
        {
            return;
        }

        // A copy is walked, so handlers may add listeners or trigger further events; listeners
        // added meanwhile are first called on the next event.
        Listener[] current = list.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            // Scene controllers register again after each scene load, so the handlers of objects
            // destroyed with the old scene must not run.
            if (current[i].Target is UnityEngine.Object owner && owner == null)
            {
                list.Remove(current[i]);
                continue;
            }
            current[i].Callback(e);
        }
    }
}
