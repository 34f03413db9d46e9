// Stands in for part of the Unity engine: the player loop. Player.Run reads commands, one a line,
// and runs frames (0.02 s each, in real time) between them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double nextFrame;
        static TextWriter output;

        public static void Run(TextReader commands)
        {
            Run(commands, Console.Out);
        }

        /// <summary>Runs the game: frames in real time, commands read from <paramref name="commands"/>
        /// and their answers written to <paramref name="writer"/>, until "quit" or the end of input.</summary>
        public static void Run(TextReader commands, TextWriter writer)
        {
            output = writer;
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = commands.ReadLine()) != null) lines.Add(line);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[error] reading commands: " + e.Message);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            nextFrame = clock.Elapsed.TotalSeconds;
            Frame();
            while (!Application.quitting)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    string cmd = line.Trim();
                    if (cmd.Length > 0 && !cmd.StartsWith("#"))
                    {
                        Execute(cmd);
                        // A command acts within the frame just run, as an input event would: what it
                        // destroyed is gone before the next frame.
                        Engine.DestroyPending();
                        output.Flush();
                    }
                    if (!Application.quitting) Frame();
                }
                else if (lines.IsCompleted) break;
                else Frame();
            }
            Application.Quit();
            output.Flush();
        }

        /// <summary>One frame, paced to real time (not catching up by more than a few frames).</summary>
        static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now < nextFrame) Thread.Sleep(TimeSpan.FromSeconds(nextFrame - now));
            else if (now > nextFrame + 5 * Time.FrameTime) nextFrame = now;
            nextFrame += Time.FrameTime;
            Step();
        }

        /// <summary>A frame: input, scene loads, Start, Update, coroutines, invokes, tweens, destroys.</summary>
        static void Step()
        {
            // Time.now moves by exactly one Time.FrameTime each frame, however long the frame
            // really took, while Unity's time follows the measured length of each frame.
            if (Engine.frameCount > 0) Time.now += Time.FrameTime;
            Engine.frameCount++;
            Input.NextFrame();
            SceneManager.ProcessRequests();
            Component[] all = Engine.components.ToArray();
            foreach (Component c in all)
            {
                if (c.started || !c.awoken || !(c is MonoBehaviour mb) || !mb.enabled || !mb.IsAlive() || !mb.gameObject.activeInHierarchy) continue;
                c.started = true;
                Messages.Send(c, "Start");
            }
            foreach (Component c in all)
            {
                if (!c.started || !(c is MonoBehaviour mb) || !mb.enabled || !mb.IsAlive() || !mb.gameObject.activeInHierarchy) continue;
                Messages.Send(c, "Update");
            }
            Coroutines.Resume();
            Invokes.Run();
            try
            {
                LeanTween.Update();
            }
            catch (Exception e)
            {
                Messages.LogException(e, null, "LeanTween");
            }
            Engine.DestroyPending();
        }

        static void Execute(string line)
        {
            string rest;
            string verb = NextToken(line, out rest).ToLowerInvariant();
            try
            {
                switch (verb)
                {
                    case "wait":
                        double seconds;
                        if (!double.TryParse(rest.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            output.WriteLine("! bad wait " + rest.Trim());
                            return;
                        }
                        int frames = (int)Math.Round(seconds / Time.FrameTime);
                        for (int i = 0; i < frames && !Application.quitting; i++) Frame();
                        return;
                    case "click":
                    case "rclick":
                        Click(Unquote(rest.Trim()), verb == "rclick");
                        return;
                    case "type":
                        TypeText(rest);
                        return;
                    case "key":
                        KeyCode key;
                        if (Input.TryParse(rest.Trim(), out key)) Input.Press(key);
                        else output.WriteLine("! unknown key " + rest.Trim());
                        return;
                    case "call":
                        Call(rest);
                        return;
                    case "show":
                        Show(Unquote(rest.Trim()));
                        return;
                    case "quit":
                        Application.Quit();
                        return;
                    default:
                        output.WriteLine("! unknown command " + line);
                        return;
                }
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Messages.LogException(e, null, verb);
                output.WriteLine("! " + verb + " failed: " + e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>The first token (in double quotes if it holds spaces) and what follows it.</summary>
        static string NextToken(string s, out string rest)
        {
            s = s.TrimStart();
            if (s.StartsWith("\""))
            {
                int end = s.IndexOf('"', 1);
                if (end > 0)
                {
                    rest = s.Substring(end + 1);
                    if (rest.StartsWith(" ")) rest = rest.Substring(1);
                    return s.Substring(1, end - 1);
                }
            }
            int space = s.IndexOf(' ');
            if (space < 0)
            {
                rest = "";
                return s;
            }
            rest = s.Substring(space + 1);
            return s.Substring(0, space);
        }

        static string Unquote(string s)
        {
            return s.Length >= 2 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;
        }

        /// <summary>A path from a root, a path starting with '/', or a name anywhere (active objects first).</summary>
        static GameObject Resolve(string path)
        {
            if (path.Length == 0) return null;
            if (path.Contains("/"))
            {
                string rooted = "/" + path.TrimStart('/');
                return Engine.FindByPath(rooted, true) ?? Engine.FindByPath(rooted, false)
                    ?? (path.StartsWith("/") ? null : Engine.FindByPath(path, true) ?? Engine.FindByPath(path, false));
            }
            return Engine.FindByPath(path, true) ?? Engine.FindByPath(path, false);
        }

        static GameObject ResolveOrSay(string path)
        {
            GameObject go = Resolve(path);
            if (go == null) output.WriteLine("! not found " + path);
            return go;
        }

        /// <summary>
        /// The target is found by its path, not by a raycast, so a click isn't stopped by other UI
        /// drawn on top of it or by a CanvasGroup that blocks raycasts, as it would be in Unity.
        /// </summary>
        static void Click(string path, bool right)
        {
            GameObject target = ResolveOrSay(path);
            if (target == null) return;
            if (!target.activeInHierarchy)
            {
                output.WriteLine("! cannot click " + path + " (inactive)");
                return;
            }
            string reason = null;
            // As Unity's input module does, the press selects the first selectable object up from the
            // one hit (a right press only drops another selection), and the click comes with the
            // release, a frame later.
            GameObject pressed = null;
            for (Transform t = target.transform; !ReferenceEquals(t, null) && pressed == null; t = t.parent)
                if (t.gameObject.FindOwn(typeof(Selectable)) != null) pressed = t.gameObject;
            if (!right || pressed != EventSystem.current.currentSelectedGameObject) EventSystem.current.SetSelectedGameObject(right ? null : pressed);
            Frame();
            // As a pointer would, the click goes to the first object up from the one hit that takes it.
            for (GameObject go = target; go != null; go = go.transform.parent ? go.transform.parent.gameObject : null)
            {
                bool clicked = false;
                if (!right)
                {
                    Button button = (Button)go.FindOwn(typeof(Button));
                    if (button != null)
                    {
                        if (!button.interactable || !button.enabled) reason = "not interactable";
                        else
                        {
                            Select(go);
                            Guard(() => button.onClick.Invoke(), "onClick");
                            clicked = true;
                        }
                    }
                    Toggle toggle = (Toggle)go.FindOwn(typeof(Toggle));
                    if (toggle != null)
                    {
                        if (!toggle.interactable || !toggle.enabled) reason = "not interactable";
                        else
                        {
                            Select(go);
                            Guard(() => toggle.isOn = !toggle.isOn, "onValueChanged");
                            clicked = true;
                        }
                    }
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is IPointerClickHandler handler) || !c.IsAlive() || (c is Behaviour b && !b.enabled)) continue;
                    if (c is Selectable s && !s.interactable) { reason = "not interactable"; continue; }
                    PointerEventData data = new PointerEventData(EventSystem.current);
                    data.button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
                    Guard(() => handler.OnPointerClick(data), "OnPointerClick");
                    clicked = true;
                }
                if (clicked) return;
                if (reason != null) break;
            }
            output.WriteLine("! cannot click " + path + " (" + (reason ?? "nothing to click") + ")");
        }

        static void Select(GameObject go)
        {
            if (go.FindOwn(typeof(Selectable)) != null) EventSystem.current.SetSelectedGameObject(go);
        }

        static void Guard(Action action, string context)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Messages.LogException(e, null, context);
            }
        }

        static void TypeText(string args)
        {
            string text;
            string path = NextToken(args, out text);
            GameObject go = ResolveOrSay(path);
            if (go == null) return;
            InputField field = (InputField)go.FindOwn(typeof(InputField));
            if (field == null) output.WriteLine("! cannot type " + path + " (no InputField)");
            else if (!go.activeInHierarchy) output.WriteLine("! cannot type " + path + " (inactive)");
            else if (!field.interactable) output.WriteLine("! cannot type " + path + " (not interactable)");
            else
            {
                EventSystem.current.SetSelectedGameObject(go);
                // The whole text goes in as one assignment that replaces what the field held,
                // while a user's typing in Unity arrives one character at a time.
                Guard(() => field.text = text, "onValueChanged");
            }
        }

        static void Call(string args)
        {
            string rest;
            string path = NextToken(args, out rest);
            string target = NextToken(rest, out rest);
            GameObject go = ResolveOrSay(path);
            if (go == null) return;
            int dot = target.LastIndexOf('.');
            if (dot <= 0)
            {
                output.WriteLine("! call needs Component.Method, not " + target);
                return;
            }
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            List<string> values = new List<string>();
            while (rest.Trim().Length > 0) values.Add(NextToken(rest, out rest));

            object component = typeName == "GameObject" ? go : null;
            foreach (Component c in go.components)
                if (component == null && !c.destroyed && IsNamed(c.GetType(), typeName)) component = c;
            if (component == null)
            {
                output.WriteLine("! no component " + typeName + " on " + path);
                return;
            }
            foreach (MethodInfo m in Methods(component.GetType(), methodName))
            {
                object[] converted;
                if (!Convert(m.GetParameters(), values, out converted)) continue;
                try
                {
                    m.Invoke(component, converted);
                }
                catch (TargetInvocationException e)
                {
                    Exception inner = e.InnerException ?? e;
                    Messages.LogException(inner, component, methodName);
                    output.WriteLine("! " + target + " threw " + inner.GetType().Name + ": " + inner.Message);
                }
                return;
            }
            output.WriteLine("! no method " + target + " taking (" + string.Join(" ", values) + ")");
        }

        static bool IsNamed(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Name == name) return true;
            return false;
        }

        static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) yield return m;
        }

        static bool Convert(ParameterInfo[] ps, List<string> values, out object[] result)
        {
            result = new object[ps.Length];
            if (values.Count > ps.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                if (i >= values.Count)
                {
                    if (!ps[i].HasDefaultValue) return false;
                    result[i] = ps[i].DefaultValue;
                    continue;
                }
                Type t = ps[i].ParameterType;
                string v = values[i];
                try
                {
                    if (t == typeof(string)) result[i] = v;
                    else if (t.IsEnum) result[i] = Enum.Parse(t, v, true);
                    else if (t == typeof(bool)) result[i] = bool.Parse(v);
                    else if (t.IsPrimitive || t == typeof(decimal)) result[i] = System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
                    else return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        static void Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length > 0)
            {
                GameObject go = ResolveOrSay(path);
                if (go == null) return;
                Walk(go, sb);
            }
            else
            {
                foreach (SceneData scene in SceneData.loadedScenes.ToArray())
                    foreach (GameObject root in new Scene(scene).GetRootGameObjects())
                        Walk(root, sb);
            }
            sb.Append(".\n");
            output.Write(sb.ToString());
        }

        static void Walk(GameObject go, StringBuilder sb)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            sb.Append(PathOf(go));
            Text text = (Text)go.FindOwn(typeof(Text));
            if (text != null) sb.Append(" = \"").Append(Escape(text.text)).Append('"');
            InputField field = (InputField)go.FindOwn(typeof(InputField));
            if (field != null) sb.Append(" = [").Append(Escape(field.text)).Append(']');
            Toggle toggle = (Toggle)go.FindOwn(typeof(Toggle));
            if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
            Selectable selectable = (Selectable)go.FindOwn(typeof(Selectable));
            if (selectable != null && !selectable.interactable) sb.Append(" (disabled)");
            Slider slider = (Slider)go.FindOwn(typeof(Slider));
            if (slider != null) sb.Append(" [value ").Append(slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(']');
            CanvasGroup group = (CanvasGroup)go.FindOwn(typeof(CanvasGroup));
            if (group != null && group.alpha == 0) sb.Append(" (transparent)");
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToArray())
                Walk(child.gameObject, sb);
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; !ReferenceEquals(t, null); t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        static string Escape(string s)
        {
            return (s ?? "").Replace("\r", "").Replace("\n", "\\n");
        }
    }
}
