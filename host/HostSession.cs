// One game run by the host: starts the engine with the build list and plays input commands (click, toggle,
// type, tap, wait, show, pause, resume, quit; a line starting with # is a comment), one frame after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalviRix;

namespace GameHost
{
    public class HostSession
    {
        public static HostSession Start(string dataDir, string scene = null)
        {
            if (dataDir != null)
                Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            Engine.Reset();
            Scenes.Register();
            if (scene == null)
                SceneManager.LoadScene(0);
            else
                SceneManager.LoadScene(scene);
            Engine.RunFrame();   // the load
            Engine.RunFrame();   // the scene's first frame (Start)
            return new HostSession();
        }

        /// <summary>Runs one command line and a frame; returns what was printed meanwhile.</summary>
        public string Run(string commandLine)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                string line = commandLine.Trim();
                if (line != "")
                {
                    Console.WriteLine("> " + line);
                    if (!line.StartsWith("#"))
                    {
                        try { Execute(line); }
                        catch (Exception e) { Engine.LogException(e); }
                        Engine.RunFrame();
                    }
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static void Execute(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string tail;
            GameObject go;
            switch (command)
            {
                case "click":
                    go = Find(rest, out tail);
                    var button = Get<Button>(go);
                    if (Usable(go, button, rest, tail, "button"))
                        button.onClick.Invoke();
                    break;
                case "toggle":
                    go = Find(rest, out tail);
                    var toggle = Get<Toggle>(go);
                    if (Usable(go, toggle, rest, tail, "toggle"))
                        toggle.isOn = tail == "on";
                    break;
                case "type":
                    go = Find(rest, out tail);
                    var input = Get<InputField>(go);
                    if (Usable(go, input, rest, tail, "input field"))
                        input.text = tail;
                    break;
                case "tap":
                    // Unity sends OnMouseUp only where an enabled Collider takes the touch.
                    go = Find(rest, out tail);
                    var collider = Get<Collider>(go);
                    if (go != null && (collider == null || !collider.enabled))
                        Error("object not tappable: " + rest);
                    else if (Usable(go, collider, rest, tail, "object"))
                        OnMouseUp(go);
                    break;
                case "wait":
                    int frames = (int)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime);
                    for (int i = 1; i < frames; i++)
                        Engine.RunFrame();
                    break;
                case "show":
                    Show(rest);
                    break;
                case "pause":
                case "resume":
                    Engine.SendToAll("OnApplicationPause", command == "pause");
                    break;
                case "quit":
                    Engine.SendToAll("OnApplicationQuit");
                    break;
                default:
                    Error("unknown command: " + command);
                    break;
            }
        }

        private static void Error(string message)
        {
            Console.WriteLine("! " + message);
        }

        private static bool Usable(GameObject go, Component component, string text, string tail, string what)
        {
            string path = text.Substring(0, text.Length - tail.Length).Trim();
            if (go == null)
                Error("unknown path: " + path);
            else if (component == null)
                Error("no " + what + " at " + path);
            else if (!go.activeInHierarchy || (component is Selectable selectable && !selectable.interactable))
                Error(what + " not active: " + path);
            else
                return true;
            return false;
        }

        private static IEnumerable<Transform> Children(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
                yield return parent.GetChild(i);
        }

        // The name shown and matched: "name", or "name[k]" for the k-th of siblings of one name.
        private static string Label(Transform t, IEnumerable<Transform> siblings)
        {
            var same = siblings.Where(s => s.name == t.name).ToList();
            return same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
        }

        private static GameObject FindPath(string path)
        {
            IEnumerable<Transform> level = Engine.Roots.Select(r => r.transform).ToList();
            Transform found = null;
            foreach (string name in path.Split('/'))
            {
                var siblings = level.ToList();
                found = siblings.FirstOrDefault(t => Label(t, siblings) == name || t.name == name);
                if (found == null)
                    return null;
                level = Children(found);
            }
            return found == null ? null : found.gameObject;
        }

        // The longest run of leading words that names an object (paths may hold spaces); the rest is left in tail.
        private static GameObject Find(string text, out string tail)
        {
            string[] words = text.Split(' ');
            for (int n = words.Length; n > 0; n--)
            {
                GameObject go = FindPath(string.Join(" ", words.Take(n)));
                if (go != null)
                {
                    tail = string.Join(" ", words.Skip(n));
                    return go;
                }
            }
            tail = "";
            return null;
        }

        // Without adding: the engine's GetComponent adds what is missing.
        private static T Get<T>(GameObject go) where T : Component
        {
            return go == null ? null : go.GetComponents<Component>().OfType<T>().FirstOrDefault();
        }

        // OnMouseUp as Unity sends it: on the most derived type declaring it, on each script of the object.
        private static void OnMouseUp(GameObject go)
        {
            foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                Engine.FindMessage(behaviour.GetType(), "OnMouseUp", 0)?.Invoke(behaviour, null);
        }

        // show [PATH]: the active objects with their texts, toggles, buttons and buildings.
        private static void Show(string path)
        {
            var output = new StringBuilder();
            if (path == "")
            {
                var roots = Engine.Roots.Select(r => r.transform).ToList();
                foreach (Transform root in roots)
                    Show(root, roots, 0, output);
            }
            else
            {
                GameObject go = FindPath(path);
                if (go == null)
                {
                    Error("unknown path: " + path);
                    return;
                }
                if (!go.activeInHierarchy)
                    output.AppendLine(go.name + " (inactive)");
                else
                    Show(go.transform, new[] { go.transform }, 0, output);
            }
            Console.Write(output.ToString());
        }

        // One line an active object that has something to show in it or below it.
        private static bool Show(Transform t, IEnumerable<Transform> siblings, int depth, StringBuilder output)
        {
            if (!t.gameObject.activeSelf)
                return false;
            var below = new StringBuilder();
            var children = Children(t).ToList();
            foreach (Transform child in children)
                Show(child, children, depth + 1, below);
            string facts = Facts(t.gameObject);
            if (facts == "" && below.Length == 0)
                return false;
            output.Append(new string(' ', depth * 2)).Append(Label(t, siblings)).AppendLine(facts);
            output.Append(below);
            return true;
        }

        private static string Facts(GameObject go)
        {
            var facts = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case InputField input:
                        facts.Append(" [input \"").Append(Line(input.text)).Append("\"]");
                        break;
                    case Text text:
                        facts.Append(" \"").Append(Line(text.text)).Append('"');
                        break;
                    case TMP_Text tmp:
                        facts.Append(" \"").Append(Line(tmp.text)).Append('"');
                        break;
                    case Toggle toggle:
                        facts.Append(toggle.isOn ? " [on]" : " [off]").Append(toggle.interactable ? "" : " (disabled)");
                        break;
                    case Button button:
                        facts.Append(button.interactable ? " [button]" : " [button disabled]");
                        break;
                    case Image image when image.sprite != null:
                        facts.Append(" <").Append(image.sprite.name).Append('>');
                        break;
                    case BuildingController building when building.building != null:
                        facts.Append(" {").Append(building.building.buildingKey).Append(' ').Append(building.building.buildingState)
                            .Append(" lv").Append(building.building.buildingLevel).Append('}');
                        break;
                }
            }
            return facts.ToString();
        }

        private static string Line(string text)
        {
            return (text ?? "").Replace("\r", "").Replace("\n", "\\n");
        }
    }
}
