// Stand-in for UnityEngine.EventSystems.EventSystem (Unity's UI package): the current event system,
// the selected object, and the raycast over every enabled raycaster (RaycastAll, used also by
// IsPointerOverGameObject at the mouse position). Each frame the current system lets its input
// module process the mouse (see StandaloneInputModule).
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
        }

        /// <summary>Forgets the event systems (Host.Reset).</summary>
        internal static void ResetAll()
        {
            systems.Clear();
        }

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public int pixelDragThreshold = 10;

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public BaseInputModule currentInputModule
        {
            get
            {
                foreach (BaseInputModule module in GetComponents<BaseInputModule>())
                {
                    if (module.IsActive())
                    {
                        return module;
                    }
                }
                return null;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!systems.Contains(this))
            {
                systems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected)
                {
                    return;
                }
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        /// <summary>Fills raycastResults with what lies under eventData.position, the topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            Raycast(eventData, raycastResults);
        }

        /// <summary>The raycast itself, over every enabled raycaster of the scene (works with no event system too).</summary>
        internal static void Raycast(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Canvas.UpdateAll();
            foreach (BaseRaycaster raycaster in BaseRaycaster.All())
            {
                if (raycaster != null && raycaster.IsActive())
                {
                    raycaster.Raycast(eventData, raycastResults);
                }
            }
            raycastResults.Sort(Compare);
        }

        private static int Compare(RaycastResult a, RaycastResult b)
        {
            if (a.module != b.module)
            {
                // A result without a module counts as priority 0 here. Unity's comparer, when the
                // modules differ, first orders by their event cameras' depth and also weighs
                // render order priority, and it compares sorting layers before sorting order; this
                // stub leaves out those steps.
                int aPriority = a.module != null ? a.module.sortOrderPriority : 0;
                int bPriority = b.module != null ? b.module.sortOrderPriority : 0;
                if (aPriority != bPriority)
                {
                    return bPriority.CompareTo(aPriority);
                }
            }
            if (a.sortingOrder != b.sortingOrder)
            {
                return b.sortingOrder.CompareTo(a.sortingOrder);
            }
            if (a.depth != b.depth)
            {
                return b.depth.CompareTo(a.depth);
            }
            if (a.distance != b.distance)
            {
                return a.distance.CompareTo(b.distance);
            }
            return a.index.CompareTo(b.index);
        }

        /// <summary>Whether the mouse is over an object that a raycaster hits.</summary>
        public bool IsPointerOverGameObject()
        {
            // Unity asks the current input module whether its last pointer data has an entered
            // object, and gives false when there is no module; this stub raycasts afresh at the
            // mouse position and ignores Host.MouseOver.
            PointerEventData data = new PointerEventData(this);
            data.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            RaycastAll(data, results);
            return results.Count > 0;
        }

        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            BaseInputModule module = currentInputModule;
            if (module != null)
            {
                module.UpdateModule();
                module.Process();
            }
        }
    }
}
