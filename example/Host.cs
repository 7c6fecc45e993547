using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's frame loop and input: runs frames, taps objects, presses the back key, and
    /// reads what the screen shows (labels, shown objects) and what changed.
    /// </summary>
    public static class Host
    {
        public const float DeltaTime = 1f / 30f;
        private const int QuietFrames = 15;

        private static Dictionary<string, string> _lastLabels = new Dictionary<string, string>();
        private static HashSet<string> _lastShown = new HashSet<string>();
        private static string _lastGui = "";

        public static void Frame(int n = 1)
        {
            for (int i = 0; i < n; i++)
            {
                EngineLoop.RunFrame(DeltaTime);
            }
        }

        /// <summary>Runs frames (giving HTTP answers time to arrive) until cond holds.</summary>
        public static void RunUntil(Func<bool> cond, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond())
                {
                    return;
                }
                Frame();
                Thread.Sleep(2);
            }
            if (!cond())
            {
                throw new TimeoutException("RunUntil: condition not met after " + maxFrames + " frames." + LastErrors());
            }
        }

        /// <summary>
        /// Runs frames until the game is idle: no request in flight and nothing shown or written
        /// changed for 15 frames (at most about 3000 frames).
        /// </summary>
        public static void Settle()
        {
            string last = State();
            int quiet = 0;
            for (int i = 0; i < 3000 && quiet < QuietFrames; i++)
            {
                bool busy = WWW.InFlight > 0;
                if (busy)
                {
                    Thread.Sleep(2);
                }
                Frame();
                string now = State();
                quiet = busy || now != last ? 0 : quiet + 1;
                last = now;
            }
        }

        /// <summary>Presses and clicks the active object at the path, then settles.</summary>
        public static void Tap(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                throw new InvalidOperationException("Tap: no active object at '" + path + "'." + LastErrors());
            }
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
            Settle();
        }

        /// <summary>Presses the back key, then settles.</summary>
        public static void Back()
        {
            Input.PressKey(KeyCode.Escape);
            Settle();
        }

        /// <summary>Text of the UILabel at the path (active or not).</summary>
        public static string Label(string path)
        {
            GameObject go = FindAny(path);
            UILabel label = go == null ? null : go.GetComponent<UILabel>();
            if (label == null)
            {
                throw new InvalidOperationException("Label: no UILabel at '" + path + "'.");
            }
            return label.text;
        }

        public static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        /// <summary>
        /// What changed since the last snapshot: "label path: text" for shown labels that changed or
        /// appeared, "shown path" / "hidden path" for the topmost objects that changed, "gui text".
        /// </summary>
        public static List<string> Changes()
        {
            Dictionary<string, string> labels;
            HashSet<string> shown;
            string gui;
            Capture(out labels, out shown, out gui);
            List<string> lines = new List<string>();
            foreach (string path in shown.Where(p => !_lastShown.Contains(p) && !(shown.Contains(Parent(p)) && !_lastShown.Contains(Parent(p)))))
            {
                lines.Add("shown " + path);
            }
            foreach (string path in _lastShown.Where(p => !shown.Contains(p) && !(_lastShown.Contains(Parent(p)) && !shown.Contains(Parent(p)))))
            {
                lines.Add("hidden " + path);
            }
            foreach (KeyValuePair<string, string> pair in labels)
            {
                string old;
                bool changed = !_lastLabels.TryGetValue(pair.Key, out old) || old != pair.Value || !_lastShown.Contains(pair.Key);
                if (shown.Contains(pair.Key) && changed)
                {
                    lines.Add("label " + pair.Key + ": " + pair.Value);
                }
            }
            if (gui != _lastGui && gui.Length > 0)
            {
                lines.Add("gui " + gui);
            }
            _lastLabels = labels;
            _lastShown = shown;
            _lastGui = gui;
            return lines;
        }

        private static string Parent(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? "" : path.Substring(0, i);
        }

        private static string State()
        {
            Dictionary<string, string> labels;
            HashSet<string> shown;
            string gui;
            Capture(out labels, out shown, out gui);
            return string.Join("\n", labels.Select(p => p.Key + "=" + p.Value)) + "\n" + string.Join("\n", shown) + "\n" + gui;
        }

        // All labels' texts and the paths of all objects active in the hierarchy. Siblings of the
        // same name get "#2", "#3" after their name.
        private static void Capture(out Dictionary<string, string> labels, out HashSet<string> shown, out string gui)
        {
            labels = new Dictionary<string, string>();
            shown = new HashSet<string>();
            gui = string.Join(" | ", GUI.LabelsThisFrame);
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                Walk(root, "", labels, shown, seen);
            }
        }

        private static void Walk(GameObject go, string parentPath, Dictionary<string, string> labels, HashSet<string> shown, Dictionary<string, int> seen)
        {
            string path = parentPath.Length == 0 ? go.name : parentPath + "/" + go.name;
            int count;
            seen.TryGetValue(path, out count);
            seen[path] = count + 1;
            if (count > 0)
            {
                path += "#" + (count + 1);
            }
            if (go.activeInHierarchy)
            {
                shown.Add(path);
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                labels[path] = label.text;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Walk(go.transform.GetChild(i).gameObject, path, labels, shown, seen);
            }
        }

        // An object at the path, active or not: the path from any object named as its first part.
        private static GameObject FindAny(string path)
        {
            GameObject active = GameObject.Find(path);
            if (active != null)
            {
                return active;
            }
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            Stack<GameObject> todo = new Stack<GameObject>(EngineLoop.Roots.Reverse());
            while (todo.Count > 0)
            {
                GameObject go = todo.Pop();
                if (go.name == first)
                {
                    Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                    if (t != null)
                    {
                        return t.gameObject;
                    }
                }
                for (int i = go.transform.childCount - 1; i >= 0; i--)
                {
                    todo.Push(go.transform.GetChild(i).gameObject);
                }
            }
            return null;
        }

        private static string LastErrors()
        {
            List<string> errors;
            lock (Debug.Lines)
            {
                errors = Debug.Lines.Where(l => l.StartsWith("Error: ") || l.StartsWith("Exception: ")).ToList();
            }
            return errors.Count == 0 ? "" : " Last errors:\n" + string.Join("\n", errors.Skip(Math.Max(0, errors.Count - 3)));
        }
    }
}
