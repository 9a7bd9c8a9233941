/*
 * Keeps a list of callbacks for each event type and calls each one in turn with the object given
 * to PostNotification. Types with no list are ignored when posting or removing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EventSystem
{
    public class EventManager : SingletonTemplate<EventManager>
    {
        Dictionary<TYPES, List<EventListener>> listeners = new Dictionary<TYPES, List<EventListener>>();


        public void AddListener(TYPES type, EventListener listener)
        {
            if (!listeners.ContainsKey(type))
            {
                listeners.Add(type, new List<EventListener>());
            }
            // Duplicates are allowed, so a listener added twice is called twice per post and needs
            // two removals.
            listeners[type].Add(listener);
        }
        public void RemoveListener(TYPES type, EventListener listener)
        {
            if (!listeners.ContainsKey(type))
            {
                return;
            }
            listeners[type].Remove(listener);
        }
        public void PostNotification(TYPES type, object obj)
        {
            if (!listeners.ContainsKey(type))
            {
                return;
            }
            // A listener must not add or remove listeners for this same type while it is being
            // called, because changing a List during foreach throws.
            foreach (EventListener l in listeners[type])
            {
                l(obj);
            }
        }

        public void RemoveEvent(TYPES type)
        {
            if (!listeners.ContainsKey(type))
            {
                return;
            }
            listeners[type].Clear();
            // Drops the type entirely, so a later AddListener starts a fresh list.
            listeners.Remove(type);

        }
    }
}
