// Stand-in for UnityEngine.EventSystems.ExecuteEvents: sends an event to the handlers on a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = GetHandlers<T>(target);
            foreach (var handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        static List<T> GetHandlers<T>(GameObject target)
        {
            var list = new List<T>();
            if (target == null || !target.activeInHierarchy) return list;
            foreach (var c in target.GetComponents<Component>())
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(handler);
            return list;
        }
    }
}
