// Stand-in for UnityEngine.EventSystems.BaseInputModule and StandaloneInputModule (Unity's UI
// package). The standalone module turns the host's mouse (Input.mousePosition, the buttons, and the
// object that Host.MoveMouse names as under the pointer, else the raycast's) into pointer events:
// enter/exit as the pointer moves, down on press, up and click on release, begin drag/drag/end
// drag/drop when the pointer moves past the drag threshold while held.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

        protected EventSystem eventSystem
        {
            get { return GetComponent<EventSystem>(); }
        }

        public abstract void Process();

        public virtual void UpdateModule()
        {
        }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (RaycastResult r in candidates)
            {
                if (r.gameObject != null)
                {
                    return r;
                }
            }
            return new RaycastResult();
        }

        /// <summary>Sends exit to the objects the pointer left and enter to those it entered (each object and its parents).</summary>
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            GameObject old = currentPointerData.pointerEnter;
            if (old == newEnterTarget)
            {
                return;
            }
            List<GameObject> oldChain = Chain(old);
            List<GameObject> newChain = Chain(newEnterTarget);
            foreach (GameObject go in oldChain)
            {
                if (!newChain.Contains(go))
                {
                    ExecuteEvents.Execute(go, currentPointerData, ExecuteEvents.pointerExitHandler);
                }
            }
            currentPointerData.pointerEnter = newEnterTarget;
            foreach (GameObject go in newChain)
            {
                if (!oldChain.Contains(go))
                {
                    ExecuteEvents.Execute(go, currentPointerData, ExecuteEvents.pointerEnterHandler);
                }
            }
        }

        private static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> chain = new List<GameObject>();
            if (go == null)
            {
                return chain;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            return chain;
        }
    }

    public class StandaloneInputModule : BaseInputModule
    {
        private PointerEventData m_Pointer;
        private float m_LastClickTime = -10f;

        public override void Process()
        {
            EventSystem system = eventSystem;
            if (system == null)
            {
                return;
            }
            if (m_Pointer == null)
            {
                m_Pointer = new PointerEventData(system);
                m_Pointer.pointerId = -1;
                m_Pointer.position = Input.mousePosition;
            }
            PointerEventData data = m_Pointer;
            Vector2 position = Input.mousePosition;
            data.delta = position - data.position;
            data.position = position;
            data.button = PointerEventData.InputButton.Left;
            system.RaycastAll(data, m_RaycastResultCache);
            data.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();
            // Unlike Unity, which takes the hovered object only from the raycast, an object named
            // by Host.MouseOver replaces the raycast result here. Only its game object and screen
            // position are set.
            if (Host.MouseOver != null)
            {
                data.pointerCurrentRaycast = new RaycastResult { gameObject = Host.MouseOver, screenPosition = position };
            }
            GameObject currentOver = data.pointerCurrentRaycast.gameObject;

            // Unity keeps separate pointer data for each mouse button. Here all three buttons
            // share one object, so a right or middle press replaces the left button's pressed and
            // dragged objects, and drag steps follow only the left button.
            for (int button = 0; button < 3; button++)
            {
                data.button = (PointerEventData.InputButton)button;
                if (Input.GetMouseButtonDown(button))
                {
                    Press(system, data, currentOver);
                }
                if (Input.GetMouseButtonUp(button))
                {
                    Release(data, currentOver);
                }
            }
            data.button = PointerEventData.InputButton.Left;
            HandlePointerExitAndEnter(data, currentOver);
            if (Input.GetMouseButton(0))
            {
                DragStep(system, data);
            }
        }

        private void Press(EventSystem system, PointerEventData data, GameObject currentOver)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;

            // Pressing outside the selected object deselects it.
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(currentOver) != system.currentSelectedGameObject)
            {
                system.SetSelectedGameObject(null, data);
            }

            GameObject pressed = ExecuteEvents.ExecuteHierarchy(currentOver, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOver);
            }
            float time = Time.unscaledTime;
            if (pressed != null && pressed == data.pointerPress && time - m_LastClickTime < 0.3f)
            {
                data.clickCount++;
            }
            else
            {
                data.clickCount = 1;
            }
            m_LastClickTime = time;
            data.pointerPress = pressed;
            // Unity sends initialize-potential-drag to this object right after the press, but this
            // stub sends nothing. Its Process also handles no touch or keyboard navigation events.
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOver);
        }

        private void Release(PointerEventData data, GameObject currentOver)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOver);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(currentOver, data, ExecuteEvents.dropHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
        }

        private void DragStep(EventSystem system, PointerEventData data)
        {
            if (data.pointerDrag == null)
            {
                return;
            }
            if (!data.dragging)
            {
                float threshold = system.pixelDragThreshold;
                if (data.useDragThreshold && (data.pressPosition - data.position).sqrMagnitude < threshold * threshold)
                {
                    return;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.delta.sqrMagnitude == 0f)
            {
                return;
            }
            // Once dragging, the press no longer ends in a click.
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }
    }
}
