/*
 * Main turns the command-line options into the save and asset paths, BuildScene wires the logo and
 * MainStart objects under a hand-made UI root, and the read loop hands each trimmed line to Run.
 * Run dispatches on the first word, and any exception it throws is reported without ending the
 * loop. Find and Show both walk only the active part of the tree under the UI root through Active,
 * so every object is named by its slash-joined path from that root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AlnoLor.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RaceGame.Host
{
    /// <summary>
    /// Builds the start scene in code, then reads typed commands and runs each one between frames:
    /// frames run only on wait. Logs go to standard error, what show prints to standard output.
    /// Options: --save DIR (persistentDataPath; default RaceGame under the user's local app data),
    /// --update-url URL (a hot update first, from the folder served there; see the README).
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Set by BuildScene; Find and Show start their walks here, so neither may run before the
        /// scene is built.
        /// </summary>
        static Transform _uiRoot;

        static int Main(string[] args)
        {
            string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RaceGame");
            string updateUrl = null;
            // Options come in name/value pairs, so i steps by 2; a lone trailing name such as
            // "--save" with no value, or any unknown word, prints the usage line and exits with
            // code 2.
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 < args.Length && args[i] == "--save")
                {
                    save = args[i + 1];
                }
                else if (i + 1 < args.Length && args[i] == "--update-url")
                {
                    // Trailing slashes are dropped, so "URL/" and "URL" give the same value.
                    updateUrl = args[i + 1].TrimEnd('/');
                }
                else
                {
                    Console.Error.WriteLine("usage: Host [--save DIR] [--update-url URL]");
                    return 2;
                }
            }
            // The save folder is created before it is passed to Application.SetPaths, next to an
            // Assets folder beside the executable.
            Directory.CreateDirectory(save);
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), save);
            BuildScene(updateUrl);
            string line;
            // Application.isPlaying is checked before each read; ReadLine returning null at end of
            // input also ends the loop.
            while (Application.isPlaying && (line = Console.ReadLine()) != null)
            {
                try
                {
                    // A throwing command, such as "wait x" or a click on a missing object, is
                    // reported on standard error, and the next line is read.
                    if (!Run(line.Trim()))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("command failed: " + e.Message);
                }
            }
            return 0;
        }

        internal static void BuildScene(string updateUrl)
        {
            // Stored as the root's uiCamera, which RectTransformEx uses to map screen points into
            // the UI.
            var cam = new GameObject("UICamera").AddComponent<Camera>();
            var root = Node<UIRoot>("UIRoot", null);
            root.gameObject.AddComponent<Canvas>();
            root.uiCamera = cam;
            _uiRoot = root.transform;

            // The logo's fields are wired by hand; because confirmDialog is made inactive, Active
            // skips it and its buttons, so Find cannot reach them until it is shown.
            var logo = Node<UILogo>("ui_logo", _uiRoot);
            logo.progress_load = Node<LTProgress>("progress_load", logo.transform);
            logo.progress_load.fillImage = Node<Image>("fill", logo.progress_load.transform);
            // Filled is what lets Show print this image's fillAmount as fill=.
            logo.progress_load.fillImage.type = Image.Type.Filled;
            logo.text_load = Node<Text>("text_load", logo.transform);
            logo.confirmDialog = new GameObject("confirmDialog");
            logo.confirmDialog.transform.SetParent(logo.transform, false);
            logo.confirmDialog.SetActive(false);
            logo.confirm_text = Node<Text>("confirm_text", logo.confirmDialog.transform);
            logo.btn_confirm = Node<Button>("btn_confirm", logo.confirmDialog.transform);
            logo.btn_cancel = Node<Button>("btn_cancel", logo.confirmDialog.transform);

            var main = new GameObject("MainStart");
            // The update component exists only when --update-url was given, and it is added before
            // MainStart.
            if (updateUrl != null)
            {
                // LTStart asks it before the game starts.
                var update = main.AddComponent<AlnoLor.LTUpdateComponent>();
                update.enableUpdate = true;
                update.updateUrl = updateUrl;
            }
            main.AddComponent<MainStart>();
        }

        static T Node<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name);
            // 5 is Unity's built-in UI layer.
            go.layer = 5;
            // RectTransform goes on first so the node is a UI element, and SetParent with false
            // keeps its local values rather than its world pose.
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>Runs one command; false ends the program.</summary>
        static bool Run(string line)
        {
            // Empty entries are dropped, so repeated spaces do not shift the arguments, and a
            // blank line does nothing.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // Seconds parse in invariant culture, as in "wait 0.5"; a missing argument
                    // throws and is caught in Main.
                    StandInLoop.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    StandInPointer.Click(Find(words[1]));
                    break;
                case "press":
                    StandInPointer.Press(Find(words[1]));
                    break;
                case "release":
                    StandInPointer.Release(Find(words[1]));
                    break;
                case "drag":
                    // The form is "drag NAME DX DY", with the two deltas parsed in invariant
                    // culture.
                    var delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                    StandInPointer.Drag(Find(words[1]), delta);
                    break;
                case "type":
                    var field = Find(words[1]).GetComponent<InputField>();
                    if (field == null)
                    {
                        throw new ArgumentException(words[1] + " is not an input field");
                    }
                    // Splitting into at most three whitespace-separated parts keeps the text's
                    // inner spaces: "type name hello world" gives "hello world", and no text sets
                    // an empty string before onEndEdit fires.
                    var parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                    field.text = parts.Length > 2 ? parts[2] : "";
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "skipad":
                    ByteDance.Union.RewardVideoAd.skipNext = true;
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return true;
        }

        /// <summary>The last active UI object in tree order whose path ends in name (stars left off);
        /// name#N picks the N-th of them instead (from 1), e.g. a row of a list.</summary>
        static GameObject Find(string name)
        {
            name = name.Replace("*", "");
            // "row#2" gives hash 3, pick 2 and name "row"; without '#', pick is 0, and a '#' at
            // index 0 stays in the name.
            int hash = name.LastIndexOf('#'), pick = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 0;
            name = hash > 0 ? name.Substring(0, hash) : name;
            GameObject found = null;
            foreach (var node in Active(_uiRoot, ""))
            {
                // A match is either the whole path or a suffix after a slash, so "btn" never
                // matches "my_btn". With pick 0 the first match makes it -1, it never reaches 0,
                // and the last match is kept. With pick 2 the second match brings it to 0 and
                // breaks. Too few matches leave found null.
                if ((node.Key == name || node.Key.EndsWith("/" + name, StringComparison.Ordinal)) && --pick <= 0)
                {
                    found = node.Value.gameObject;
                    if (pick == 0)
                        break;
                }
            }
            if (found == null)
            {
                throw new ArgumentException("no active UI object " + name);
            }
            return found;
        }

        static IEnumerable<KeyValuePair<string, Transform>> Active(Transform t, string path)
        {
            // An inactive node ends the walk for its whole subtree.
            if (!t.gameObject.activeInHierarchy)
            {
                yield break;
            }
            // Paths start with the root's own name, as in "UIRoot/ui_logo/text_load".
            path = path.Length == 0 ? t.name : path + "/" + t.name;
            yield return new KeyValuePair<string, Transform>(path, t);
            for (int i = 0; i < t.childCount; i++)
            {
                foreach (var node in Active(t.GetChild(i), path))
                {
                    yield return node;
                }
            }
        }

        /// <summary>The open UIs, then each active UI object indented by depth with its text, value, fill or animation.</summary>
        static void Show()
        {
            Console.WriteLine("open: " + string.Join(", ", UIManager.instance.GetOpenUINames()));
            foreach (var node in Active(_uiRoot, ""))
            {
                var t = node.Value;
                // Two spaces per level below the root: UIRoot gets none, ui_logo two.
                var line = new string(' ', 2 * (node.Key.Split('/').Length - 1)) + t.name;
                var text = t.GetComponent<Text>();
                var input = t.GetComponent<InputField>();
                var slider = t.GetComponent<Slider>();
                var image = t.GetComponent<Image>();
                // Newlines are escaped so each object stays on one output line.
                if (text != null)
                    line += " \"" + text.text.Replace("\n", "\\n") + "\"";
                if (input != null)
                    line += " input=\"" + input.text + "\"";
                if (slider != null)
                    line += " value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
                if (image != null && image.type == Image.Type.Filled)
                    line += " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
                // A state other than the view's enter/exit (a hint's animation).
                var anim = t.GetComponent<Animator>();
                if (anim != null && anim.stateName != null && anim.stateName != "enter" && anim.stateName != "exit")
                    line += " anim=" + anim.stateName;
                Console.WriteLine(line);
            }
        }
    }
}
