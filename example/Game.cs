/*
 * Drives a built scene from typed text commands. Start resets the engine host and builds the
 * scene, then each Run call splits a line into a command word and one argument and dispatches it.
 * Objects are looked up by walking the active hierarchy from its roots, so a path that Show prints
 * is a string Find accepts. Invoke and Set each end by running one frame so the change takes
 * effect before the next command. While paused, only resume, show and quit are accepted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The scene's event trigger on the turbo button: what a press and a release call.</summary>
    public class HoldButton : MonoBehaviour
    {
        /// <summary>
        /// hold raises onPress and release raises onRelease, each through Game.Invoke, which then
        /// runs a frame.
        /// </summary>
        public UnityEvent onPress = new UnityEvent();
        public UnityEvent onRelease = new UnityEvent();
    }

    /// <summary>The debug panel's read-out of one SROptions property: its current value.</summary>
    public class DebugReadout : MonoBehaviour
    {
        public PropertyInfo property;

        /// <summary>
        /// Reads the property from SROptions.Current every frame, so property must be assigned
        /// before the first Update.
        /// </summary>
        void Update() => GetComponent<Text>().text = property.GetValue(SROptions.Current).ToString();
    }

    /// <summary>
    /// A running game and the commands a person types: wait S, click NAME, hold NAME, release NAME,
    /// set NAME VALUE, show, pause, resume, quit. NAME is an active object's name, NAME[i] the i-th
    /// active object of that name, or a path as show prints it.
    /// </summary>
    public sealed class Game
    {
        /// <summary>In the background the app runs no frames and takes no taps.</summary>
        bool paused;

        public static Game Start()
        {
            // The reset comes first so the scene is built into a fresh host; singletons that
            // listen to Resetting, such as the rewarded video and the SDK bundle, drop their old
            // instances here.
            EngineHost.Reset();
            GameScene.Build();
            return new Game();
        }

        /// <summary>Runs one command; false once the game has quit.</summary>
        public bool Run(string line, TextWriter output)
        {
            // The split into at most two parts keeps everything after the first word, spaces
            // included, as the argument; set splits that argument again at its last space.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            var argument = words.Length > 1 ? words[1].Trim() : "";
            var command = words[0].ToLowerInvariant();
            if (paused && command != "resume" && command != "show" && command != "quit")
            {
                output.WriteLine("the game is paused: resume first");
                return true;
            }
            try
            {
                switch (command)
                {
                    case "wait":
                        // Seconds are divided by the frame step and rounded to the nearest whole
                        // frame: with a step of 0.02, wait 0.5 runs 25 frames, and a negative
                        // value runs none. A bad number raises FormatException, which is reported
                        // below.
                        var frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / EngineHost.FrameStep);
                        for (int i = 0; i < frames; i++) EngineHost.Frame();
                        break;
                    case "click":
                        Click(Find(argument));
                        break;
                    case "hold":
                    case "release":
                        // An object without a HoldButton is reported as an error rather than
                        // failing on a null.
                        var trigger = Find(argument).GetComponent<HoldButton>() ?? throw new ArgumentException(argument + " can't be held");
                        Invoke(command == "hold" ? trigger.onPress : trigger.onRelease);
                        break;
                    case "set":
                        // The last space separates the value, so "set Music Volume 0.5" finds
                        // "Music Volume" and sets 0.5.
                        int space = argument.LastIndexOf(' ');
                        if (space < 0) throw new ArgumentException("set takes a name and a value");
                        Set(Find(argument.Substring(0, space)), argument.Substring(space + 1));
                        break;
                    case "show":
                        Show(output);
                        break;
                    case "pause":
                    case "resume":
                        // pause and resume both pass the new state on, so pausing twice sends true
                        // again.
                        paused = command == "pause";
                        EngineHost.ApplicationPause(paused);
                        break;
                    case "quit":
                        EngineHost.ApplicationQuit();
                        // false tells the caller to stop reading commands.
                        return false;
                    default:
                        output.WriteLine("commands: wait S, click NAME, hold NAME, release NAME, set NAME VALUE, show, pause, resume, quit");
                        break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                // Only argument and format errors become a message; any other exception leaves
                // Run.
                output.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>A tap: the object's Button, else a mouse press over its collider. The frame of the tap runs.</summary>
        static void Click(GameObject target)
        {
            var button = target.GetComponent<Button>();
            if (button != null)
            {
                // A button that is not interactable ignores the tap, and no frame runs.
                if (button.interactable) Invoke(button.onClick);
            }
            else if (target.GetComponent<Collider2D>() != null) EngineHost.MousePress(target.transform.position);
            else throw new ArgumentException(target.name + " can't be clicked");
        }

        static void Set(GameObject target, string value)
        {
            var slider = target.GetComponent<Slider>();
            var toggle = target.GetComponent<Toggle>();
            // A slider is checked first, so an object with both a slider and a toggle is set as a
            // slider. For a toggle, only "on" or "off" is accepted; anything else throws before
            // isOn changes.
            if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (toggle != null) toggle.isOn = value == "on" || (value == "off" ? false : throw new FormatException("a toggle is on or off"));
            else throw new ArgumentException(target.name + " is neither a slider nor a toggle");
            EngineHost.Frame();
        }

        /// <summary>A listener's exception is logged, as Unity's event system does; the frame runs.</summary>
        static void Invoke(UnityEvent unityEvent)
        {
            try
            {
                // A throwing listener is logged and the command still succeeds, and the frame runs
                // either way.
                unityEvent.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            EngineHost.Frame();
        }

        static GameObject Find(string name)
        {
            var active = Paths().ToList();
            // A name containing '/' must equal a whole path. "Name[i]" takes the i-th active
            // object of that name in depth-first order across the whole scene, not among siblings:
            // "Chest[1]" skips the first Chest found. A bare name takes the first match.
            var match = Regex.Match(name, @"^(.*)\[(\d+)\]$");
            var found = name.Contains('/')
                ? active.Where(p => p.path == name)
                : match.Success
                    ? active.Where(p => p.go.name == match.Groups[1].Value).Skip(int.Parse(match.Groups[2].Value)).Take(1)
                    : active.Where(p => p.go.name == name);
            return found.Select(p => p.go).FirstOrDefault() ?? throw new ArgumentException("no active object " + name);
        }

        /// <summary>Active objects by path; a name that siblings share gets its index among them.</summary>
        static IEnumerable<(GameObject go, string path)> Paths()
        {
            // Roots are passed as each other's siblings, so roots that share a name also get
            // indexes.
            var roots = EngineHost.SceneObjects().Where(go => go.transform.parent == null).ToList();
            return roots.SelectMany(root => Paths(root, roots, ""));
        }

        static IEnumerable<(GameObject, string)> Paths(GameObject go, List<GameObject> siblings, string prefix)
        {
            // Because the check uses activeSelf, an inactive object hides its whole subtree. The
            // index still counts inactive namesakes: with siblings A (inactive) and A, the active
            // one is "A[1]".
            if (!go.activeSelf) yield break;
            var namesakes = siblings.Where(s => s.name == go.name).ToList();
            var path = prefix + go.name + (namesakes.Count > 1 ? $"[{namesakes.IndexOf(go)}]" : "");
            yield return (go, path);
            // Children are gathered once and passed as the sibling list for their own name
            // indexes.
            var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();
            foreach (var child in children)
                foreach (var item in Paths(child, children, path + "/"))
                    yield return item;
        }

        /// <summary>Prints each active object with a text, image, slider or toggle, by its path.</summary>
        static void Show(TextWriter output)
        {
            foreach (var (go, path) in Paths())
            {
                var parts = new List<string>();
                foreach (var component in go.GetComponents<Component>())
                {
                    switch (component)
                    {
                        // Empty texts are skipped, and the parts follow the object's component
                        // order.
                        case Text text when text.text != "":
                            parts.Add(Plain(text.text));
                            break;
                        case TextMeshProUGUI pro when pro.text != "":
                            parts.Add(Plain(pro.text));
                            break;
                        case SpriteRenderer renderer:
                            parts.Add($"[{(renderer.sprite == null ? "no sprite" : renderer.sprite.name)}]");
                            break;
                        case Image image:
                            // An image whose alpha is below 1 is tagged, so an alpha of 0.5 prints
                            // " dimmed 0.5".
                            parts.Add($"[{(image.sprite == null ? "no sprite" : image.sprite.name)}]" + (image.color.a < 1 ? $" dimmed {image.color.a:0.##}" : ""));
                            break;
                        case Slider slider:
                            parts.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                            break;
                        case Toggle toggle:
                            parts.Add(toggle.isOn ? "on" : "off");
                            break;
                    }
                }
                // Objects with none of these components are left out.
                if (parts.Count > 0) output.WriteLine($"{path}: {string.Join(" | ", parts)}");
            }
        }

        /// <summary>Rich text without its tags, on one line.</summary>
        static string Plain(string text) =>
            Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), @"\s*[\r\n]+\s*", " / ").Trim(' ', '/');
    }
}
