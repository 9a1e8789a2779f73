// Stand-in for UnityEngine.Input and KeyCode (the Unity engine): the state that the host feeds
// (keys, mouse buttons and position, axes, joystick names), read by the project's code each frame.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<string> joysticks = new List<string>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static string inputString { get; internal set; } = "";
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Fixed to false in this stub, whatever the host puts in the touch list; Unity reports
        /// whether the device supports touch.
        /// </summary>
        public static bool touchSupported { get { return false; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Touch[] touchesArray { get { return touches.ToArray(); } }

        public static float GetAxis(string axisName)
        {
            float v;
            if (axes.TryGetValue(axisName, out v)) return v;
            if (axisName == "Horizontal") return (held.Contains(KeyCode.RightArrow) || held.Contains(KeyCode.D) ? 1f : 0f) - (held.Contains(KeyCode.LeftArrow) || held.Contains(KeyCode.A) ? 1f : 0f);
            if (axisName == "Vertical") return (held.Contains(KeyCode.UpArrow) || held.Contains(KeyCode.W) ? 1f : 0f) - (held.Contains(KeyCode.DownArrow) || held.Contains(KeyCode.S) ? 1f : 0f);
            // An axis name that was not set through Host.SetAxis and is not Horizontal or Vertical
            // gives 0 here, while Unity throws an ArgumentException for an axis that is not set
            // up; keys also jump the value straight to ±1, with none of Unity's smoothing.
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            // This stub rounds the axis value, so an axis set to 0.4 reads 0, while Unity's raw
            // value of an analog axis stays unrounded.
            return Mathf.Round(GetAxis(axisName));
        }

        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        /// <summary>
        /// True on every frame the axis is nonzero, not only on the frame of the press as in Unity.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return GetAxis(buttonName) != 0f; }
        /// <summary>
        /// Always false in this stub; Unity gives true on the frame the button is released.
        /// </summary>
        public static bool GetButtonUp(string buttonName) { return false; }

        public static string[] GetJoystickNames()
        {
            return joysticks.ToArray();
        }

        private static KeyCode Parse(string name)
        {
            KeyCode k;
            if (name.Length == 1 && char.IsLetter(name[0])) name = name.ToUpperInvariant();
            if (name == "space") return KeyCode.Space;
            if (name == "escape") return KeyCode.Escape;
            if (name == "up") return KeyCode.UpArrow;
            if (name == "down") return KeyCode.DownArrow;
            if (name == "left") return KeyCode.LeftArrow;
            if (name == "right") return KeyCode.RightArrow;
            // An unknown name gives KeyCode.None, so the key reads as never pressed, while Unity
            // throws an ArgumentException for an unknown key name.
            return System.Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class Host
    {
        private static readonly HashSet<KeyCode> pressNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        private static GameObject mouseOver, mouseEntered, mousePressed;

        /// <summary>The key (or mouse button, KeyCode.Mouse0..2) goes down at the next frame and stays held.</summary>
        public static void KeyDown(KeyCode key)
        {
            pressNext.Add(key);
        }

        /// <summary>The key goes up at the next frame.</summary>
        public static void KeyUp(KeyCode key)
        {
            releaseNext.Add(key);
        }

        /// <summary>Presses the key for one frame and releases it on the frame after.</summary>
        public static void PressKey(KeyCode key)
        {
            KeyDown(key);
            Step(0.02f);
            KeyUp(key);
            Step(0.02f);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// The mouse goes to the position over the object. The stand-in casts no rays, so the caller names what
        /// lies under the pointer (null: nothing; the UI's raycast decides). From the next frame the input module
        /// sends the UI's pointer events to it, and a collider's object gets Unity's mouse messages.
        /// </summary>
        public static void MoveMouse(Vector3 position, GameObject over)
        {
            Input.mousePosition = position;
            mouseOver = over;
        }

        /// <summary>The object named by MoveMouse while it is active, else null.</summary>
        internal static GameObject MouseOver
        {
            get { return mouseOver != null && mouseOver.activeInHierarchy ? mouseOver : null; }
        }

        // Unity's OnMouse* messages to the collider under the mouse (the object named by MoveMouse), once a frame.
        private static void SendMouseEvents()
        {
            GameObject over = MouseOver;
            if (over != null && over.GetComponent<Collider>() == null && over.GetComponent<Collider2D>() == null) over = null;
            if (Input.GetMouseButtonDown(0))
            {
                mousePressed = over;
                MouseMessage(over, "OnMouseDown");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (over == mousePressed) MouseMessage(over, "OnMouseUpAsButton");
                MouseMessage(mousePressed, "OnMouseUp");
                mousePressed = null;
            }
            else if (Input.GetMouseButton(0))
            {
                MouseMessage(mousePressed, "OnMouseDrag");
            }
            if (over != mouseEntered)
            {
                MouseMessage(mouseEntered, "OnMouseExit");
                MouseMessage(over, "OnMouseEnter");
                mouseEntered = over;
            }
            MouseMessage(over, "OnMouseOver");
        }

        private static void MouseMessage(GameObject go, string message)
        {
            if (go != null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void SetJoysticks(params string[] names)
        {
            Input.joysticks.Clear();
            Input.joysticks.AddRange(names);
        }

        private static void BeginInputFrame()
        {
            foreach (KeyCode k in pressNext)
            {
                if (Input.held.Add(k)) Input.down.Add(k);
            }
            foreach (KeyCode k in releaseNext)
            {
                if (Input.held.Remove(k)) Input.up.Add(k);
            }
            pressNext.Clear();
            releaseNext.Clear();
            SendMouseEvents();
        }

        private static void EndInputFrame()
        {
            Input.down.Clear();
            Input.up.Clear();
        }

        private static void ResetInput()
        {
            pressNext.Clear();
            releaseNext.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.axes.Clear();
            Input.joysticks.Clear();
            Input.touches.Clear();
            Input.mousePosition = Vector3.zero;
            mouseOver = mouseEntered = mousePressed = null;
        }
    }
}
