// Part of the start (stubs/Player): what a Unity scene or prefab file holds, written as code. Scenes
// and prefabs are not shipped, so the start builds the objects they hold: a hierarchy of named
// objects with their components (Node), and the inspector's persistent listeners of the UI events
// (Listener: a button's onClick, a toggle's or dropdown's onValueChanged, an input field's
// onEndEdit, a DOTween animation's onStepComplete calling a method of a component, with a fixed
// argument if the method takes one).
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[assembly: InternalsVisibleTo("Program.Tests")]

namespace StandIn.Player
{
    internal static class Build
    {
        /// <summary>A scene root: an inactive object with a RectTransform and the components, to wake with the rest.</summary>
        public static GameObject Root(string name, params Type[] types)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            foreach (Type t in types)
            {
                go.AddComponent(t);
            }
            return go;
        }

        /// <summary>Blank placeholders fill the unset fields, then the roots wake, as the player loads a scene.</summary>
        public static void Wake(params GameObject[] roots)
        {
            foreach (GameObject go in roots)
            {
                Host.FillPlaceholders(go);
            }
            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
        }

        /// <summary>The object at the path under the parent (each missing step made with a RectTransform), holding the components.</summary>
        public static GameObject Node(GameObject parent, string path, params Type[] components)
        {
            GameObject current = parent;
            foreach (string step in path.Split('/'))
            {
                Transform found = current == null ? null : current.transform.Find(step);
                if (found == null)
                {
                    GameObject made = new GameObject(step);
                    made.AddComponent<RectTransform>();
                    if (current != null)
                    {
                        made.transform.SetParent(current.transform, false);
                    }
                    found = made.transform;
                }
                current = found.gameObject;
            }
            foreach (Type t in components)
            {
                if (current.GetComponent(t) == null)
                {
                    // An image shows its art (a blank sprite named after the object).
                    Image image = current.AddComponent(t) as Image;
                    if (image != null)
                    {
                        image.sprite = (Sprite)Host.Placeholder(typeof(Sprite), current.name);
                    }
                }
            }
            return current;
        }

        /// <summary>The component of the type on the object at the path (added if missing).</summary>
        public static T Add<T>(GameObject parent, string path) where T : Component
        {
            return Node(parent, path, typeof(T)).GetComponent<T>();
        }

        /// <summary>A text object at the path.</summary>
        public static Text Text(GameObject parent, string path, string text = "")
        {
            Text t = Add<Text>(parent, path);
            t.text = text;
            return t;
        }

        /// <summary>A button at the path whose click calls the method of the target, a component or an object (persistent listener).</summary>
        public static Button Button(GameObject parent, string path, Object target = null, string method = null, object argument = null)
        {
            Button b = Add<Button>(parent, path);
            Add<Image>(parent, path);
            if (target != null)
            {
                On(b.gameObject, target, method, argument);
            }
            return b;
        }

        public static InputField Input(GameObject parent, string path)
        {
            InputField field = Add<InputField>(parent, path);
            field.textComponent = Text(field.gameObject, "Text");
            return field;
        }

        /// <summary>Adds a persistent listener to the UI event of the object: calls target.method(argument).</summary>
        public static void On(GameObject go, Object target, string method, object argument = null)
        {
            Listener l = go.AddComponent<Listener>();
            l.target = target;
            l.method = method;
            l.argument = argument == null ? null : Convert.ToString(argument, CultureInfo.InvariantCulture);
        }

        /// <summary>Places a UI object: its position from the parent's centre and its size.</summary>
        public static GameObject At(GameObject go, float x, float y, float width = 160, float height = 60)
        {
            RectTransform rect = go.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(width, height);
            return go;
        }

        public static GameObject Hide(GameObject go)
        {
            go.SetActive(false);
            return go;
        }
    }

    /// <summary>One persistent listener of a UI event, as a scene file holds it.</summary>
    public class Listener : MonoBehaviour
    {
        public Object target;
        public string method;
        public string argument;

        private void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(Call);
                return;
            }
            Toggle toggle = GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(v => Call());
                return;
            }
            Dropdown dropdown = GetComponent<Dropdown>();
            if (dropdown != null)
            {
                dropdown.onValueChanged.AddListener(v => Call());
                return;
            }
            Slider slider = GetComponent<Slider>();
            if (slider != null)
            {
                slider.onValueChanged.AddListener(v => Call());
                return;
            }
            InputField field = GetComponent<InputField>();
            if (field != null)
            {
                field.onEndEdit.AddListener(v => Call());
                return;
            }
            DG.Tweening.DOTweenAnimation tween = GetComponent<DG.Tweening.DOTweenAnimation>();
            if (tween != null)
            {
                tween.onStepComplete.AddListener(Call);
            }
        }

        private void Call()
        {
            if (target == null)
            {
                return;
            }
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != method)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                bool none = string.IsNullOrEmpty(argument);
                if (ps.Length == 0 && none)
                {
                    m.Invoke(target, null);
                    return;
                }
                if (ps.Length == 1 && !none)
                {
                    m.Invoke(target, new[] { Convert.ChangeType(argument, ps[0].ParameterType, CultureInfo.InvariantCulture) });
                    return;
                }
            }
            Debug.LogError("Listener: no method " + method + " on " + target.GetType().Name);
        }
    }
}
