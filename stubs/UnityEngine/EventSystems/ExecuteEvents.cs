// Stand-in for UnityEngine.EventSystems.ExecuteEvents (Unity's UI package): sends an event to the
// active and enabled components of an object that implement the handler interface, or to the first
// object up the hierarchy that has one. A handler's exception is logged, as Unity does (and kept in
// Host.Exceptions), and the other handlers still run.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T typed = data as T;
            if (typed == null)
            {
                throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
            }
            return typed;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler
        {
            get { return (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IPointerExitHandler> pointerExitHandler
        {
            get { return (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IBeginDragHandler> beginDragHandler
        {
            get { return (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IDragHandler> dragHandler
        {
            get { return (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IEndDragHandler> endDragHandler
        {
            get { return (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<IDropHandler> dropHandler
        {
            get { return (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d)); }
        }

        public static EventFunction<ISelectHandler> selectHandler
        {
            get { return (h, d) => h.OnSelect(d); }
        }

        public static EventFunction<IDeselectHandler> deselectHandler
        {
            get { return (h, d) => h.OnDeselect(d); }
        }

        /// <summary>The handlers of type T on the object that may receive events now.</summary>
        private static List<T> GetEventList<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!(c is T))
                {
                    continue;
                }
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add((T)(object)c);
            }
            return handlers;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetEventList<T>(target);
            foreach (T handler in handlers)
            {
                // A handler earlier in the list may have destroyed or disabled this one.
                Behaviour b = handler as Behaviour;
                // Unity calls every handler it gathered before the loop, while this stub skips one
                // that was disabled since then; the return value still counts it.
                if (b != null && !b.isActiveAndEnabled)
                {
                    continue;
                }
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Host.Report(e);
                }
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetEventList<T>(go).Count > 0;
        }

        /// <summary>The object itself or its nearest ancestor that can handle T, or null.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            foreach (GameObject go in chain)
            {
                if (Execute(go, eventData, callbackFunction))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
