// The UI part of the host-facing class of the engine stand-in (not a Unity API): what a user's mouse
// and keyboard do to the UI, for the Player and the tests. Click sends a whole click (pointer down,
// up, click) to an object, as Unity's input module does for the object under the pointer: the
// events go to the first object up the hierarchy that handles each, so a Button's onClick runs only
// while it is active in the hierarchy and interactable. The other calls send one pointer event each
// with a PointerEventData at a screen position (whose raycast is filled from the UI under that
// point); TypeText types into an InputField; Choose picks a Dropdown option; Slide moves a Slider.
// Once a frame the UI part lays out the root canvases and the layout groups that changed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static partial class Host
    {
        private static PointerEventData uiPointer;

        /// <summary>Hooks the UI's frame work and reset on the host's events (once; called by the UI components).</summary>
        internal static void EnsureUIHooks()
        {
            Ticks -= UITick;
            Ticks += UITick;
            Resetting -= UIReset;
            Resetting += UIReset;
        }

        private static void UITick()
        {
            Canvas.UpdateAll();
            LayoutRebuilder.RebuildAll();
        }

        private static void UIReset()
        {
            EventSystem.ResetAll();
            BaseRaycaster.ResetAll();
            LayoutGroup.ResetAll();
            Graphic.ResetStatics();
            uiPointer = null;
        }

        /// <summary>Makes an "EventSystem" object with an EventSystem and a StandaloneInputModule, as a scene holds.</summary>
        public static GameObject CreateEventSystem()
        {
            GameObject go = new GameObject("EventSystem");
            go.AddComponent<EventSystem>();
            go.AddComponent<StandaloneInputModule>();
            return go;
        }

        /// <summary>The screen point at the centre of a UI object (or of a scene object seen by the main camera, else the one drawn last).</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            Canvas.UpdateAll();
            RectTransform rt = go.transform as RectTransform;
            Vector3 world = go.transform.position;
            if (rt != null)
            {
                Vector3[] corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                world = (corners[0] + corners[2]) * 0.5f;
                Canvas canvas = go.GetComponentInParent<Canvas>();
                if (canvas != null)
                {
                    Canvas root = canvas.rootCanvas;
                    if (root.renderMode == RenderMode.ScreenSpaceOverlay || root.worldCamera == null && root.renderMode == RenderMode.ScreenSpaceCamera)
                    {
                        return new Vector2(world.x, world.y);
                    }
                    Camera canvasCamera = root.worldCamera != null ? root.worldCamera : Camera.main;
                    return RectTransformUtility.WorldToScreenPoint(canvasCamera, world);
                }
            }
            Camera cam = Camera.main ?? Camera.allCameras.OrderBy(c => c.depth).LastOrDefault();
            return cam != null ? RectTransformUtility.WorldToScreenPoint(cam, world) : new Vector2(world.x, world.y);
        }

        private static PointerEventData NewPointer(Vector2 position)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.position = position;
            return data;
        }

        /// <summary>The pointer of the current press or drag (a new one if none).</summary>
        private static PointerEventData Pointer(Vector2 position)
        {
            if (uiPointer == null)
            {
                uiPointer = NewPointer(position);
            }
            uiPointer.delta = position - uiPointer.position;
            uiPointer.position = position;
            List<RaycastResult> hits = new List<RaycastResult>();
            EventSystem.Raycast(uiPointer, hits);
            uiPointer.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
            return uiPointer;
        }

        /// <summary>
        /// A click on the object at its centre: pointer down, pointer up, click, and the mouse messages
        /// of an object with a collider. Returns whether a click handler (e.g. a Button, a Toggle, an
        /// EventTrigger) or a collider received it. Nothing happens to an object that is not active in
        /// the hierarchy.
        /// </summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Vector2 position = ScreenPointOf(go);
            PointerDown(go, position);
            PointerUp(go, position);
            PointerEventData data = Pointer(position);
            GameObject handler = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
            uiPointer = null;
            return MouseClick(go) | handler != null;
        }

        /// <summary>
        /// What Unity sends to the behaviours of an object with a collider that the mouse presses and
        /// releases: OnMouseEnter, OnMouseDown, OnMouseOver (with the left button down that frame),
        /// OnMouseUp, OnMouseUpAsButton, OnMouseExit.
        /// </summary>
        private static bool MouseClick(GameObject go)
        {
            if (go.GetComponent<Collider>() == null && go.GetComponent<Collider2D>() == null)
            {
                return false;
            }
            go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            // The frame in which the left button goes down over the object.
            bool wasHeld = !Input.held.Add(KeyCode.Mouse0);
            bool wasDown = !Input.down.Add(KeyCode.Mouse0);
            go.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            if (!wasDown) Input.down.Remove(KeyCode.Mouse0);
            if (!wasHeld) Input.held.Remove(KeyCode.Mouse0);
            foreach (string message in new[] { "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit" })
            {
                go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
            return true;
        }

        public static bool Click(Component c)
        {
            return c != null && Click(c.gameObject);
        }

        /// <summary>Presses the pointer on the object: the press starts a pointer that Drag/EndDrag/PointerUp go on with.</summary>
        public static GameObject PointerDown(GameObject go, Vector2 position)
        {
            uiPointer = null;
            PointerEventData data = Pointer(position);
            data.delta = Vector2.zero;
            data.eligibleForClick = true;
            data.pressPosition = position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.clickCount = 1;
            EventSystem system = EventSystem.current;
            if (system != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != system.currentSelectedGameObject)
            {
                system.SetSelectedGameObject(null, data);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            }
            data.pointerPress = pressed;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            return pressed;
        }

        public static GameObject PointerUp(GameObject go, Vector2 position)
        {
            PointerEventData data = Pointer(position);
            GameObject target = data.pointerPress != null ? data.pointerPress : go;
            GameObject handler = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            return handler;
        }

        public static GameObject BeginDrag(GameObject go, Vector2 position)
        {
            PointerEventData data = Pointer(position);
            if (data.pointerDrag == null)
            {
                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            }
            data.dragging = true;
            return ExecuteEvents.ExecuteHierarchy(data.pointerDrag != null ? data.pointerDrag : go, data, ExecuteEvents.beginDragHandler);
        }

        public static GameObject Drag(GameObject go, Vector2 position)
        {
            PointerEventData data = Pointer(position);
            data.dragging = true;
            return ExecuteEvents.ExecuteHierarchy(data.pointerDrag != null ? data.pointerDrag : go, data, ExecuteEvents.dragHandler);
        }

        /// <summary>Ends a drag at the position: a drop on what lies under the point, then the end of the drag.</summary>
        public static GameObject EndDrag(GameObject go, Vector2 position)
        {
            PointerEventData data = Pointer(position);
            GameObject under = data.pointerCurrentRaycast.gameObject;
            if (under != null)
            {
                ExecuteEvents.ExecuteHierarchy(under, data, ExecuteEvents.dropHandler);
            }
            GameObject handler = ExecuteEvents.ExecuteHierarchy(data.pointerDrag != null ? data.pointerDrag : go, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
            return handler;
        }

        /// <summary>A whole drag of the object from one screen point to another in the given number of moves.</summary>
        public static void DragFromTo(GameObject go, Vector2 from, Vector2 to, int steps = 5)
        {
            PointerDown(go, from);
            BeginDrag(go, from);
            for (int i = 1; i <= steps; i++)
            {
                Drag(go, Vector2.Lerp(from, to, i / (float)steps));
            }
            EndDrag(go, to);
            PointerUp(go, to);
            uiPointer = null;
        }

        /// <summary>The pointer enters the object: enter goes to it and to each of its parents.</summary>
        public static void Enter(GameObject go, Vector2 position)
        {
            PointerEventData data = Pointer(position);
            data.pointerEnter = go;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        public static void Exit(GameObject go, Vector2 position)
        {
            PointerEventData data = Pointer(position);
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            data.pointerEnter = null;
        }

        /// <summary>
        /// Types text into the InputField on the object (or its nearest parent), as a user who clicks
        /// into it, types and leaves it: the text is replaced (onValueChanged), then onEndEdit. Returns
        /// false, changing nothing, if there is no such field or it is inactive or not interactable.
        /// </summary>
        public static bool TypeText(GameObject go, string text)
        {
            InputField field = go == null ? null : go.GetComponentInParent<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable())
            {
                return false;
            }
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
            return true;
        }

        /// <summary>Picks option index of the Dropdown on the object, as a user choosing it from the list.</summary>
        public static bool Choose(GameObject go, int index)
        {
            Dropdown dropdown = go == null ? null : go.GetComponentInParent<Dropdown>();
            if (dropdown == null || !dropdown.IsActive() || !dropdown.IsInteractable() || index < 0 || index >= dropdown.options.Count)
            {
                return false;
            }
            dropdown.value = index;
            return true;
        }

        /// <summary>Moves the Slider on the object (or its nearest parent) to the value, as a user dragging its handle.</summary>
        public static bool Slide(GameObject go, float value)
        {
            Slider slider = go == null ? null : go.GetComponentInParent<Slider>();
            if (slider == null || !slider.IsActive() || !slider.IsInteractable())
            {
                return false;
            }
            slider.value = value;
            return true;
        }

        /// <summary>The mesh a graphic would draw now (a triangle list, three vertices a triangle).</summary>
        public static List<UIVertex> UIMesh(Graphic graphic)
        {
            return graphic.BuildMesh();
        }
    }
}
