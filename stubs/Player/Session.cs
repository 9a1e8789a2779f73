// Part of the start (stubs/Player): the user's side. It steps frames (50 a second of game time) and
// does the user's actions, one a line: click NAME, rightclick NAME, move NAME|X Y, drag NAME NAME|X Y,
// type NAME TEXT, key KEYCODE, down KEYCODE, up KEYCODE, axis NAME VALUE, wait SECONDS, choose NAME INDEX,
// slide NAME VALUE, show, quit. NAME is an active object's name or the end of its path (a/b), or else
// a text shown on it; NAME#n is the n-th of that name. The mouse goes to the object it names (the
// host's stand-in for a raycast). After each action it lets the program settle (its requests
// answered, half a second of game time) and prints what changed: objects shown and hidden, texts changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandIn.Player
{
    public sealed class Session
    {
        public const float Frame = 0.02f;
        private static readonly Regex Ticking = new Regex(@"^(fps : \d+|\d\d:\d\d:\d\d)$");
        private Dictionary<GameObject, string> lastShown = new Dictionary<GameObject, string>();
        private Dictionary<GameObject, string> lastTexts = new Dictionary<GameObject, string>();
        private readonly Action<string> output;

        public Session(Action<string> output)
        {
            this.output = output;
            Snapshot(out lastShown, out lastTexts);
        }

        /// <summary>Does one action line; false when the user quits.</summary>
        public bool Do(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0].ToLowerInvariant();
            string rest = line.Substring(words[0].Length).Trim();
            switch (verb)
            {
                case "quit":
                    return false;
                case "show":
                    Show();
                    return true;
                case "wait":
                    float seconds;
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        output("wait SECONDS");
                        return true;
                    }
                    Run(seconds);
                    break;
                case "key":
                case "down":
                case "up":
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key))
                    {
                        output("no key " + rest);
                        return true;
                    }
                    if (verb == "key")
                    {
                        Host.PressKey(key);
                    }
                    else if (verb == "down")
                    {
                        Host.KeyDown(key);
                    }
                    else
                    {
                        Host.KeyUp(key);
                    }
                    // A press held with `down` lasts one frame plus the waits until `up`.
                    Settle(verb == "down" ? Frame : 0.5f);
                    break;
                case "axis":
                    // A pad's axis (a stick or the cross: X, Y, 6th, 7th on the PC) held at the value until set again.
                    float axisValue;
                    if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out axisValue))
                    {
                        output("axis NAME VALUE");
                        return true;
                    }
                    Host.SetAxis(words[1], axisValue);
                    // Like `down`: a push lasts one frame plus the waits until the axis is set back to 0.
                    Settle(axisValue != 0f ? Frame : 0.5f);
                    break;
                case "click":
                case "rightclick":
                    GameObject target = Find(rest);
                    if (target == null)
                    {
                        output("nothing named or showing \"" + rest + "\"");
                        return true;
                    }
                    if (ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) == null && target.GetComponent<Collider>() == null && target.GetComponent<Collider2D>() == null)
                    {
                        output(PathOf(target) + " takes no click (the mouse pressed there)");
                    }
                    Host.MoveMouse(Host.ScreenPointOf(target), target);
                    Host.PressKey(verb == "click" ? KeyCode.Mouse0 : KeyCode.Mouse1);
                    Settle();
                    break;
                case "move":
                case "drag":
                    GameObject from = verb == "drag" && words.Length == 3 ? Find(words[1]) : null;
                    GameObject over;
                    Vector2 point;
                    if (verb == "drag" && from == null || !Aim(verb == "drag" ? words[2] : rest, out point, out over))
                    {
                        output(verb + (verb == "drag" ? " NAME" : "") + " NAME|X Y: nothing named or showing that");
                        return true;
                    }
                    if (from != null)
                    {
                        Host.MoveMouse(Host.ScreenPointOf(from), from);
                        Host.KeyDown(KeyCode.Mouse0);
                        Host.Step(Frame);
                    }
                    // The mouse glides there in ten frames, over nothing named on the way.
                    Vector2 start = Input.mousePosition;
                    for (int i = 1; i <= 10; i++)
                    {
                        Host.MoveMouse(Vector2.Lerp(start, point, i / 10f), i == 10 ? over : null);
                        Host.Step(Frame);
                    }
                    if (from != null)
                    {
                        Host.KeyUp(KeyCode.Mouse0);
                    }
                    Settle();
                    break;
                case "type":
                case "choose":
                case "slide":
                    if (words.Length < 3)
                    {
                        output(verb + " NAME " + (verb == "type" ? "TEXT" : verb == "choose" ? "INDEX" : "VALUE"));
                        return true;
                    }
                    GameObject field = Find(words[1]);
                    int index;
                    float value;
                    bool done = field != null && (verb == "type"
                        ? Host.TypeText(field, words[2])
                        : verb == "choose" ? int.TryParse(words[2], out index) && Host.Choose(field, index)
                        : float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value) && Host.Slide(field, value));
                    if (!done)
                    {
                        output("no " + (verb == "type" ? "input field" : verb == "choose" ? "dropdown option" : "slider") + " at \"" + words[1] + "\"");
                        return true;
                    }
                    Settle();
                    break;
                default:
                    output("actions: click NAME | rightclick NAME | move NAME|X Y | drag NAME NAME|X Y | type NAME TEXT | key KEYCODE | down KEYCODE | up KEYCODE | axis NAME VALUE"
                        + " | wait SECONDS | choose NAME INDEX | slide NAME VALUE | show | quit");
                    return true;
            }
            PrintChanges();
            return !Host.QuitRequested;
        }

        /// <summary>The screen point "X Y" (over nothing named), or that of the object NAME (over it); false if neither.</summary>
        private static bool Aim(string text, out Vector2 point, out GameObject over)
        {
            string[] xy = text.Split(' ');
            float x = 0f, y = 0f;
            bool isPoint = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            over = isPoint ? null : Find(text);
            point = over != null ? Host.ScreenPointOf(over) : new Vector2(x, y);
            return isPoint || over != null;
        }

        /// <summary>Steps frames until the program's requests are answered and the given game time has passed (again after a late answer).</summary>
        public static void Settle(float seconds = 0.5f)
        {
            Run(seconds);
            DateTime limit = DateTime.UtcNow.AddSeconds(15);
            while (Host.RequestsPending && !Host.QuitRequested && DateTime.UtcNow < limit)
            {
                Host.Step(Frame);
                Thread.Sleep(1);
                if (!Host.RequestsPending)
                {
                    // A late answer gets the game time an early one has, for what the program does on it.
                    Run(seconds);
                }
            }
        }

        private static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f && !Host.QuitRequested; t += Frame)
            {
                Host.Step(Frame);
                if (Host.RequestsPending)
                {
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>The active object with the name (or path end), else one showing the text; the newest if several, the n-th with NAME#n.</summary>
        public static GameObject Find(string name)
        {
            Match numbered = Regex.Match(name, @"^(.+)#(\d+)$");
            int n = numbered.Success ? int.Parse(numbered.Groups[2].Value) : 0;
            name = numbered.Success ? numbered.Groups[1].Value : name;
            List<GameObject> all = Active().ToList();
            List<GameObject> found = all.Where(go => go.name == name || PathOf(go) == name || PathOf(go).EndsWith("/" + name)).ToList();
            if (found.Count == 0)
            {
                found = all.Where(go => TextOf(go) == name).ToList();
            }
            if (found.Count == 0)
            {
                found = all.Where(go => TextOf(go) != null && TextOf(go).Contains(name)).ToList();
            }
            return n > 0 ? found.ElementAtOrDefault(n - 1) : found.LastOrDefault();
        }

        public void PrintChanges()
        {
            Dictionary<GameObject, string> shown, texts;
            Snapshot(out shown, out texts);
            List<string> lines = new List<string>();
            lines.AddRange(Tops(lastShown.Where(p => !shown.ContainsKey(p.Key)).Select(p => p.Value), "- hidden: "));
            lines.AddRange(Tops(shown.Where(p => !lastShown.ContainsKey(p.Key)).Select(p => p.Value), "+ shown: "));
            foreach (KeyValuePair<GameObject, string> p in texts)
            {
                string before;
                lastTexts.TryGetValue(p.Key, out before);
                string path = PathOf(p.Key);
                if (before != p.Value && !Ticking.IsMatch(p.Value) && !(before == null && p.Value.Length == 0) && !path.StartsWith("Zero/camera"))
                {
                    lines.Add("  " + path + ": \"" + Clip(p.Value) + "\"");
                }
            }
            int shownLines = Math.Min(lines.Count, 60);
            foreach (string l in lines.Take(shownLines))
            {
                output(l);
            }
            if (lines.Count > shownLines)
            {
                output("  ... " + (lines.Count - shownLines) + " more");
            }
            lastShown = shown;
            lastTexts = texts;
        }

        // The tops of the changed subtrees (a path whose parent path changed too is left out; of the
        // stereo rig only its cameras), equal paths counted.
        private static IEnumerable<string> Tops(IEnumerable<string> paths, string prefix)
        {
            List<string> list = paths.ToList();
            HashSet<string> set = new HashSet<string>(list);
            return list.Where(p => p.IndexOf('/') < 0 || !set.Contains(p.Substring(0, p.LastIndexOf('/'))))
                .Where(p => !p.StartsWith("Zero/camera") || p.Split('/').Length <= 2)
                .GroupBy(p => p).Select(g => prefix + g.Key + (g.Count() > 1 ? " x" + g.Count() : ""));
        }

        /// <summary>Prints the texts and what takes the mouse (selectables, colliders: [NAME#n] where names repeat; a slider's value, a sprite's name, the screen point of a scene object or of a piece the pointer moves).</summary>
        public void Show()
        {
            List<GameObject> all = Active().ToList();
            Dictionary<string, int> counts = all.GroupBy(go => go.name).ToDictionary(g => g.Key, g => g.Count());
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (GameObject go in all)
            {
                string text = TextOf(go);
                Slider slider = go.GetComponent<Slider>();
                SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
                int n;
                seen[go.name] = n = seen.TryGetValue(go.name, out n) ? n + 1 : 1;
                bool clickable = go.GetComponent<Selectable>() != null || go.GetComponent<Collider>() != null || go.GetComponent<Collider2D>() != null;
                if (text != null && text.Length > 0 || clickable)
                {
                    output((clickable ? "[" + go.name + (counts[go.name] > 1 ? "#" + n : "") + "] " : "  ") + PathOf(go)
                        + (text != null && text.Length > 0 ? ": \"" + Clip(text) + "\"" : "")
                        + (slider != null ? " = " + slider.value.ToString(CultureInfo.InvariantCulture) : "")
                        + (clickable && sprite != null && sprite.sprite != null ? " (" + sprite.sprite.name + ")" : "")
                        + (clickable && (go.GetComponentInParent<Canvas>() == null || go.GetComponent<EventTrigger>() != null) ? " at " + Point(Host.ScreenPointOf(go)) : ""));
                }
            }
        }

        private static void Snapshot(out Dictionary<GameObject, string> shown, out Dictionary<GameObject, string> texts)
        {
            shown = new Dictionary<GameObject, string>();
            texts = new Dictionary<GameObject, string>();
            foreach (GameObject go in Active())
            {
                shown[go] = PathOf(go);
                string text = TextOf(go);
                if (text != null)
                {
                    texts[go] = text;
                }
            }
        }

        private static IEnumerable<GameObject> Active()
        {
            Stack<Transform> stack = new Stack<Transform>();
            foreach (GameObject root in Host.Roots().Reverse())
            {
                stack.Push(root.transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeSelf)
                {
                    continue;
                }
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--)
                {
                    stack.Push(t.GetChild(i));
                }
            }
        }

        private static string TextOf(GameObject go)
        {
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                return text.text;
            }
            TMP_Text tmp = go.GetComponent<TMP_Text>();
            return tmp != null ? tmp.text : null;
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        private static string Point(Vector2 p)
        {
            return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
        }

        private static string Clip(string text)
        {
            text = text.Replace("\n", "\\n");
            return text.Length > 120 ? text.Substring(0, 117) + "..." : text;
        }
    }
}
