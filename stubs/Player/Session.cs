// Part of the start (stubs/Player): the user's side. It steps frames (50 a second of game time) and
// does the user's actions, one a line: click NAME, type NAME TEXT, key KEYCODE, wait SECONDS,
// choose NAME INDEX, show, quit. NAME is an active object's name or the end of its path (a/b), or
// else a text shown on it. After each action it lets the program settle (its requests answered,
// half a second of game time) and prints what changed: objects shown and hidden, texts changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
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
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key))
                    {
                        output("no key " + rest);
                        return true;
                    }
                    Host.PressKey(key);
                    Settle();
                    break;
                case "click":
                    GameObject target = Find(rest);
                    if (target == null)
                    {
                        output("nothing named or showing \"" + rest + "\"");
                        return true;
                    }
                    if (!Host.Click(target))
                    {
                        output(PathOf(target) + " takes no click");
                    }
                    Settle();
                    break;
                case "type":
                case "choose":
                    if (words.Length < 3)
                    {
                        output(verb + " NAME " + (verb == "type" ? "TEXT" : "INDEX"));
                        return true;
                    }
                    GameObject field = Find(words[1]);
                    int index;
                    bool done = field != null && (verb == "type"
                        ? Host.TypeText(field, words[2])
                        : int.TryParse(words[2], out index) && Host.Choose(field, index));
                    if (!done)
                    {
                        output("no " + (verb == "type" ? "input field" : "dropdown option") + " at \"" + words[1] + "\"");
                        return true;
                    }
                    Settle();
                    break;
                default:
                    output("actions: click NAME | type NAME TEXT | key KEYCODE | wait SECONDS | choose NAME INDEX | show | quit");
                    return true;
            }
            PrintChanges();
            return !Host.QuitRequested;
        }

        /// <summary>Steps frames until the program's requests are answered and the given game time has passed.</summary>
        public static void Settle(float seconds = 0.5f)
        {
            Run(seconds);
            DateTime limit = DateTime.UtcNow.AddSeconds(15);
            while (Host.RequestsPending && !Host.QuitRequested && DateTime.UtcNow < limit)
            {
                Host.Step(Frame);
                Thread.Sleep(1);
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

        /// <summary>The active object with the name (or path end), else one showing the text; the newest if several.</summary>
        public static GameObject Find(string name)
        {
            List<GameObject> all = Active().ToList();
            GameObject found = all.LastOrDefault(go => go.name == name || PathOf(go) == name || PathOf(go).EndsWith("/" + name));
            if (found == null)
            {
                found = all.LastOrDefault(go => TextOf(go) == name) ?? all.LastOrDefault(go => TextOf(go) != null && TextOf(go).Contains(name));
            }
            return found;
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

        public void Show()
        {
            foreach (GameObject go in Active())
            {
                string text = TextOf(go);
                bool clickable = go.GetComponent<Selectable>() != null;
                if (text != null && text.Length > 0 || clickable)
                {
                    output((clickable ? "[" + go.name + "] " : "  ") + PathOf(go) + (text != null && text.Length > 0 ? ": \"" + Clip(text) + "\"" : ""));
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

        private static string Clip(string text)
        {
            text = text.Replace("\n", "\\n");
            return text.Length > 120 ? text.Substring(0, 117) + "..." : text;
        }
    }
}
