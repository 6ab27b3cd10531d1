// Stand-in for the Unity player as a user drives it: runs the frames and takes typed commands (the start program's reader).
//
//   var p = new Player(assetsDir, prefsDir, log);   // resets the engine's world; log gets Debug's output (default stderr)
//   p.Start();                                     // loads build scene 0 and runs one frame
//   string shown = p.Do("click PlayButton");       // runs one command, returns what it printed
//   p.Quit();                                      // OnApplicationQuit, everything destroyed, PlayerPrefs saved
// Commands: click NAME, set NAME VALUE (NAME in quotes if it has spaces), tap NAME, key KEY, wait SECONDS, screen, quit; the
// inspector's: menu NAME ITEM (a component's context-menu item), field NAME COMPONENT FIELD VALUE. NAME is an active object's
// name (a trailing "(Clone)" may be left out) or a path "A/B/C" of names up its parents; when several match, the last
// one (the topmost) is used, or with NAME#N the N-th (from 1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class Player
    {
        readonly StringWriter m_Out = new StringWriter();
        public bool HasQuit { get; private set; }

        public Player(string assetsDir = null, string prefsDir = null, TextWriter log = null)
        {
            assetsDir ??= FindAssets() ?? throw new DirectoryNotFoundException("No Assets folder with Scenes/BuildSettings.json found; give --assets DIR.");
            if (!File.Exists(Path.Combine(assetsDir, "Scenes", "BuildSettings.json")))
                throw new FileNotFoundException("No Scenes/BuildSettings.json in the assets folder " + assetsDir);
            prefsDir ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tdgame-prefs");
            Engine.Reset(Path.GetFullPath(assetsDir), prefsDir); // the previous run's teardown still logs to its own writer
            Debug.logWriter = log ?? Console.Error;
        }

        // The Assets folder found walking up from the current directory, then from the program's directory.
        public static string FindAssets()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Assets", "Scenes", "BuildSettings.json"))) return Path.Combine(d.FullName, "Assets");
            return null;
        }

        public string Start()
        {
            try { Engine.LoadScene(0, false); } catch (Exception e) { Debug.LogException(e); }
            Frame();
            return Flush();
        }

        public string Quit()
        {
            if (!HasQuit)
            {
                HasQuit = true;
                try { Engine.Quit(); } catch (Exception e) { Debug.LogException(e); }
            }
            return Flush();
        }

        public string Do(string command)
        {
            var line = command.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            if (HasQuit) { Print("error: the application has quit"); return Flush(); }
            var first = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries)[0];
            string verb = first.ToLowerInvariant(), arg = line.Substring(first.Length).Trim();
            try
            {
                switch (verb)
                {
                    case "click": Click(arg); break;
                    case "set": { var (n, value) = NameAndRest(arg, "set takes a name and a value: set NAME VALUE"); Set(n, value); break; }
                    case "tap": Tap(arg); break;
                    case "key": Key(arg); break;
                    case "drag": case "pinch": case "wheel": Gesture(verb, arg); break;
                    case "wait": Wait(arg); break;
                    case "screen": Screen(); break;
                    case "quit": return Quit();
                    case "menu": { var (n, item) = NameAndRest(arg, "menu takes: menu NAME ITEM"); Menu(n, item); break; }
                    case "field":
                        var (on, rest) = NameAndRest(arg, "field takes: field NAME COMPONENT FIELD VALUE");
                        var f = rest.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                        if (f.Length < 2) throw new FormatException("field takes: field NAME COMPONENT FIELD VALUE");
                        Field(on, f[0], f[1], f.Length > 2 ? f[2] : "");
                        break;
                    default: Print("error: unknown command '" + verb + "' (click, set, tap, key, drag, pinch, wheel, wait, screen, quit, menu, field)"); break;
                }
            }
            catch (Exception e) { Print("error: " + e.Message); }
            PlayerPrefs.Save();
            return Flush();
        }

        // The start program: options --assets DIR and --prefs DIR; commands from standard input until its end.
        public static int Main(string[] args)
        {
            string assets = null, prefs = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--assets" && i + 1 < args.Length) assets = args[++i];
                else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else { Console.Error.WriteLine("usage: start [--assets DIR] [--prefs DIR] < commands"); return 2; }
            }
            Console.OutputEncoding = Encoding.UTF8;
            Player p;
            try { p = new Player(assets, prefs, Console.Error); }
            catch (Exception e) when (e is IOException || e is JsonException || e is KeyNotFoundException) { Console.Error.WriteLine("error: " + e.Message); return 1; }
            Console.Out.Write(p.Start());
            string line;
            while (!p.HasQuit && (line = Console.ReadLine()) != null)
            {
                Console.Out.Write(p.Do(line));
                Console.Out.Flush();
            }
            Console.Out.Write(p.Quit());
            return 0;
        }

        // ---- commands ----
        void Click(string name)
        {
            var go = FindOrSay(name);
            if (go == null) return;
            // As a pointer click does, it goes up to the nearest object that handles clicks.
            while (go.GetComponent<IPointerClickHandler>() == null && go.m_Transform.m_Parent != null) go = go.m_Transform.m_Parent.m_GameObject;
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            Selectable s = button != null ? button : (Selectable)toggle;
            if (s != null)
            {
                if (!s.enabled || !s.IsInteractable()) { Print(name + ": not interactable"); return; }
                Print("clicked " + name);
                Guard(() => { if (button != null) button.onClick.Invoke(); else toggle.isOn = !toggle.isOn; });
                // As the event system does, the object's other click handlers get the click too.
                foreach (var h in go.GetComponents<IPointerClickHandler>()) if (!(h is Selectable)) Guard(() => h.OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            else
            {
                var handlers = go.GetComponents<IPointerClickHandler>();
                if (handlers.Length == 0) { Print("error: '" + name + "' has no Button or Toggle"); return; }
                Print("clicked " + name);
                foreach (var h in handlers) Guard(() => h.OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            Frame();
        }

        void Set(string name, string value)
        {
            var go = FindOrSay(name);
            if (go == null) return;
            var s = go.GetComponent<Selectable>();
            if (s == null || s is Button) { Print("error: '" + name + "' has no Slider, Scrollbar, Toggle or InputField"); return; }
            if (!s.enabled || !s.IsInteractable()) { Print(name + ": not interactable"); return; }
            switch (s)
            {
                case Slider slider: Guard(() => slider.value = Number(value)); break;
                case Scrollbar bar: Guard(() => bar.value = Number(value)); break;
                case Toggle toggle:
                    bool on = value.ToLowerInvariant() switch
                    {
                        "on" or "true" or "1" => true,
                        "off" or "false" or "0" => false,
                        _ => throw new FormatException("a toggle takes on/off, true/false or 1/0")
                    };
                    Guard(() => toggle.isOn = on);
                    break;
                case InputField field: Guard(() => { field.text = value; field.onEndEdit.Invoke(field.text); }); break;
                default: Print("error: '" + name + "' has no Slider, Scrollbar, Toggle or InputField"); return;
            }
            Print("set " + name + " " + value);
            Frame();
        }

        // The pointer goes down on the object's screen point for one frame, and up the next.
        void Tap(string name)
        {
            var go = FindOrSay(name);
            if (go == null) return;
            var cam = Camera.main;
            if (cam == null) { Print("error: no main camera"); return; }
            var p = cam.WorldToScreenPoint(go.transform.position);
            if (p.z <= 0) { Print("error: '" + name + "' is behind the camera"); return; }
            Input.s_MousePosition = new Vector3(p.x, p.y, 0);
            Input.s_MouseHeld[0] = Input.s_MouseDown[0] = true;
            Input.s_Touches = new[] { new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Began, tapCount = 1 } };
            Print("tapped " + name + " at " + p.x.ToString("0", CultureInfo.InvariantCulture) + "," + p.y.ToString("0", CultureInfo.InvariantCulture));
            Frame();
            Input.s_MousePosition = new Vector3(p.x, p.y, 0);
            Input.s_Touches = new[] { new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Ended, tapCount = 1 } };
            Frame();
        }

        void Key(string key)
        {
            if (key.Length == 0) { Print("error: key needs a key name (w, up, escape, Cancel ...)"); return; }
            Input.Press(key);
            Print("pressed " + key);
            Frame();
        }

        // Over ten frames at the screen's centre: one finger dragged by DX DY pixels, two fingers (200 pixels apart)
        // spread by SPREAD pixels and turned by DEGREES, or the mouse wheel turned by DELTA; then where the camera is.
        void Gesture(string verb, string arg)
        {
            var a = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
            if (a.Length != (verb == "wheel" ? 1 : 2)) throw new FormatException("takes: drag DX DY, pinch SPREAD DEGREES, wheel DELTA");
            var centre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            for (int f = 0; f <= 10; f++)
            {
                var phase = f == 0 ? TouchPhase.Began : TouchPhase.Moved;
                if (verb == "drag")
                {
                    var step = new Vector2(a[0], a[1]) / 10;
                    Input.s_Touches = new[] { new Touch { position = centre + step * f, deltaPosition = f == 0 ? Vector2.zero : step, phase = phase } };
                }
                else if (verb == "pinch")
                {
                    float turn = a[1] * f / 10 * Mathf.Deg2Rad;
                    var half = new Vector2(Mathf.Cos(turn), Mathf.Sin(turn)) * (100 + a[0] * f / 20);
                    Input.s_Touches = new[] { new Touch { position = centre - half, phase = phase }, new Touch { fingerId = 1, position = centre + half, phase = phase } };
                }
                else if (f > 0) Input.s_Axes["Mouse ScrollWheel"] = a[0] / 10;
                Frame();
            }
            var cam = Camera.main;
            Print(verb + " " + arg + (cam == null ? "" : "; camera at " + Num(cam.transform.position.x) + "," + Num(cam.transform.position.y) + "," +
                Num(cam.transform.position.z) + " turned " + Num(Mathf.Round(cam.transform.eulerAngles.y) % 360)));
        }

        void Wait(string seconds)
        {
            float s = Number(seconds);
            if (s < 0 || s > 36000) throw new FormatException("wait takes 0 to 36000 seconds");
            double done = 0;
            for (int frames = 0; done < s - 1e-4 && frames < 36000 * 30 * 4; frames++)
            {
                Frame();
                done += Time.timeScale > 0 ? Time.deltaTime : Time.unscaledDeltaTime;
            }
        }

        // The inspector's context menu: the [ContextMenu] item (spaces not counted twice) of a component on the object.
        void Menu(string name, string item)
        {
            var go = FindOrSay(name);
            if (go == null) return;
            string Norm(string x) => string.Join(" ", x.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            foreach (var c in go.m_Components)
                for (var t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetParameters().Length == 0 && m.GetCustomAttributes<ContextMenu>().Any(a => Norm(a.menuItem) == Norm(item)))
                        {
                            Print("ran " + c.GetType().Name + " \"" + item + "\" on " + name);
                            Engine.Call(c, m, null);
                            Frame();
                            return;
                        }
            Print("error: no context-menu item '" + item + "' on '" + name + "'");
        }

        // The inspector's edit of a serialized field: VALUE as in a prefab file, or plain text.
        void Field(string name, string component, string field, string value)
        {
            var go = FindOrSay(name);
            if (go == null) return;
            var t = Prefabs.ResolveType(component);
            var c = t == null ? null : go.GetComponent(t);
            if (c == null) { Print("error: '" + name + "' has no " + component); return; }
            Prefabs.SetField(c, field, value);
            Print("set " + name + " " + component + "." + field + " " + value);
            Frame();
        }

        // NAME (in quotes when it has spaces) and what follows it.
        static (string, string) NameAndRest(string arg, string usage)
        {
            int end = arg.StartsWith("\"") ? arg.IndexOf('"', 1) : arg.IndexOf(' ');
            if (end < 0) throw new FormatException(usage + " (a name with spaces in quotes)");
            return (arg.Substring(0, end).Trim('"'), arg.Substring(end + 1).Trim());
        }

        // The scene, then each active root with UI under it: the objects holding Text/Button/Toggle/Slider/Scrollbar/
        // InputField, indented by depth, with their text, values and whether they can be used.
        void Screen()
        {
            Print("scene " + Application.loadedLevel + " \"" + Application.loadedLevelName + "\"");
            foreach (var root in Engine.LiveObjects().Where(g => g.m_Transform.m_Parent == null && g.activeInHierarchy).ToArray())
            {
                var lines = new List<string>();
                Describe(root, 0, lines);
                if (lines.Count > 0) Print(lines[0].Length > 0 ? lines[0] : root.name);
                for (int i = 1; i < lines.Count; i++) Print(lines[i]);
            }
        }

        // Adds a line for go (always for a root, which starts the list) when it shows UI, then its active children's.
        static void Describe(GameObject go, int depth, List<string> lines)
        {
            var facets = new List<string>();
            foreach (var c in go.m_Components)
            {
                bool usable = c is Selectable s && s.enabled && s.IsInteractable();
                switch (c)
                {
                    case Text t when t.enabled: facets.Add("\"" + t.text.Replace("\n", "\\n") + "\""); break;
                    case Button _: facets.Add(usable ? "[button]" : "[button, off]"); break;
                    case Toggle t: facets.Add("[toggle " + (t.isOn ? "on" : "off") + (usable ? "]" : ", off]")); break;
                    case Slider sl: facets.Add("[slider " + Num(sl.value) + (usable ? "]" : ", off]")); break;
                    case Scrollbar sb: facets.Add("[scrollbar " + Num(sb.value) + " size " + Num(sb.size) + (usable ? "]" : ", off]")); break;
                    case InputField f: facets.Add("[input \"" + f.text + "\"" + (usable ? "]" : ", off]")); break;
                    case Image im when im.enabled && im.type == Image.Type.Filled: facets.Add("[fill " + Num(im.fillAmount) + "]"); break;
                    case AudioSource a when a.enabled && a.isPlaying: facets.Add("[audio \"" + a.clip.name + "\" " + Num(a.volume) + (a.mute ? ", muted]" : "]")); break;
                }
            }
            bool root = depth == 0, shown = facets.Count > 0 || root;
            if (root) lines.Add("");
            if (facets.Count > 0) { var l = new string(' ', 2 * depth) + go.name + " " + string.Join(" ", facets); if (root) lines[0] = l; else lines.Add(l); }
            foreach (var ch in go.m_Transform.m_Children)
                if (ch.m_GameObject.activeInHierarchy) Describe(ch.m_GameObject, shown ? depth + 1 : depth, lines);
            if (root && lines.Count == 1 && facets.Count == 0) lines.Clear();
        }

        // ---- helpers ----
        // The active object by name or by a path of names up its parents; the last match (drawn on top) wins.
        // "NAME#N" picks the N-th match (from 1, in the order drawn) instead.
        public GameObject Find(string nameOrPath)
        {
            int hash = nameOrPath.LastIndexOf('#'), nth = 0, seen = 0;
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out nth)) nameOrPath = nameOrPath.Substring(0, hash);
            var parts = nameOrPath.Trim().Trim('/').Split('/');
            GameObject found = null;
            void Walk(GameObject go)
            {
                if (!go.activeInHierarchy) return;
                if (Matches(go, parts.Length - 1) && (nth <= 0 || ++seen == nth)) found = go;
                foreach (var ch in go.m_Transform.m_Children) Walk(ch.m_GameObject);
            }
            bool Matches(GameObject go, int i)
            {
                var t = go.m_Transform;
                for (; i >= 0; i--, t = t.m_Parent)
                    if (t == null || !SameName(t.m_GameObject.m_NameRaw, parts[i])) return false;
                return true;
            }
            foreach (var root in Engine.LiveObjects().Where(g => g.m_Transform.m_Parent == null).ToArray()) Walk(root);
            return found;
        }

        GameObject FindOrSay(string name)
        {
            var go = Find(name);
            if (go == null) Print("error: no active object '" + name + "'");
            return go;
        }

        static bool SameName(string name, string wanted) => name == wanted || name == wanted + "(Clone)";

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void Frame()
        {
            try { Engine.RunFrame(); } catch (Exception e) { Debug.LogException(e); }
        }

        static float Number(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : throw new FormatException("not a number: '" + s + "'");
        static string Num(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);

        void Print(string line) => m_Out.WriteLine(line);

        string Flush()
        {
            var s = m_Out.ToString();
            m_Out.GetStringBuilder().Clear();
            return s;
        }
    }
}
