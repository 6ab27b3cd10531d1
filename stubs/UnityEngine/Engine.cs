// Stand-in for Unity's player loop: the world's objects, message dispatch, the frame, destroys, coroutines, Invoke and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameStep = 1f / 30f;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(Object obj, double time)> s_DelayedDestroy = new List<(Object, double)>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<AsyncOperation> s_AsyncOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<(string name, string file)> s_Scenes = new List<(string, string)>();
        internal static string s_AssetsDir;
        static int s_PendingLoad = -1;
        static AsyncOperation s_LoadingOp;

        class InvokeEntry { public MonoBehaviour target; public string method; public double time; public float repeat; public bool cancelled; }

        // Forgets the whole world (no messages) and reads the build's scene list from assetsDir.
        internal static void Reset(string assetsDir, string prefsDir)
        {
            // The previous run's scene goes as when play mode stops: OnDisable and OnDestroy, so what its objects
            // subscribed to is let go.
            foreach (var go in s_Objects.Where(g => !g.m_Destroyed && !g.m_Hidden && g.m_Transform.m_Parent == null).ToArray())
                try { DestroyNow(go); } catch (Exception e) { Debug.LogException(e); }
            foreach (var go in s_Objects) MarkDestroyed(go);
            s_Objects.Clear(); s_PendingStart.Clear(); s_PendingDestroy.Clear(); s_DelayedDestroy.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_AsyncOps.Clear(); s_Scenes.Clear();
            s_PendingLoad = -1; s_LoadingOp = null;
            s_AssetsDir = assetsDir;
            Resources.Reset(); Time.Reset(); Random.Reset(); Input.Reset(); Screen.Reset(); Application.Reset();
            PlayerPrefs.Open(prefsDir);
            var list = assetsDir == null ? null : Path.Combine(assetsDir, "Scenes", "BuildSettings.json");
            if (list != null && File.Exists(list))
                using (var doc = JsonDocument.Parse(File.ReadAllText(list), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
                    foreach (var s in doc.RootElement.GetProperty("scenes").EnumerateArray())
                        s_Scenes.Add((s.GetProperty("name").GetString(), s.GetProperty("file").GetString()));
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components) c.m_Destroyed = true;
        }

        // ---- the world ----
        internal static void Register(GameObject go) => s_Objects.Add(go);
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++) if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { yield return go; continue; }
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Component CreateComponent(GameObject go, Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type t, bool require = true)
        {
            if (go.m_Destroyed) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
            if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type '" + t + "'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(t))
                return t == typeof(RectTransform) ? MakeRectTransform(go) : null;
            if (require)
                foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                        if (rt != null && !rt.IsAbstract && go.GetComponent(rt) == null) AddComponent(go, rt);
            Component c;
            try { c = CreateComponent(go, t); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            Prefabs.FillNulls(c);
            if (c is Behaviour b && go.activeInHierarchy) Awaken(b);
            return c;
        }

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.m_Transform is RectTransform done) return done;
            var old = go.m_Transform;
            var rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
            return s_Methods[key] = found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException) { Debug.LogException(e); }
            return null;
        }

        static void Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            // Any message or invoked method that returns an IEnumerator runs as a coroutine here,
            // Update included; Unity allows this for some messages, such as Start, and reports an
            // error for Update.
            if (Call(b, m, args) is IEnumerator e && b is MonoBehaviour mb && !b.m_Destroyed) StartCoroutine(mb, e, null);
        }

        static void Send(Behaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message, 0);
            if (m != null) Invoke(b, m, null);
        }

        // ---- activation ----
        static void Awaken(Behaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
            if (b.m_EnabledRaw && !b.m_EnabledState && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Enable(b);
        }
        static void Enable(Behaviour b)
        {
            b.m_EnabledState = true;
            if (!b.m_Started && !s_PendingStart.Contains(b)) s_PendingStart.Add(b);
            Send(b, "OnEnable");
        }
        static void Disable(Behaviour b)
        {
            b.m_EnabledState = false;
            Send(b, "OnDisable");
        }

        // Awake/OnEnable for a subtree that has just become active.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b.m_Destroyed) Awaken(b);
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.activeInHierarchy) Activate(ch.m_GameObject);
        }

        // OnDisable (and the end of coroutines) for a subtree that has just become inactive.
        static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_EnabledState) Disable(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) Deactivate(ch.m_GameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_Awoken || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_EnabledRaw && !b.m_EnabledState) Enable(b);
            else if (!b.m_EnabledRaw && b.m_EnabledState) Disable(b);
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); return; }
            var go = o as GameObject ?? (o as Component)?.m_GameObject;
            if (go != null && go.m_Hidden) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (t > 0) s_DelayedDestroy.Add((o, Time.s_Time + t));
            else if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
        }

        internal static void DestroyImmediate(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed || o is Transform) return;
            if ((o as GameObject ?? (o as Component)?.m_GameObject)?.m_Hidden == true) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Component c) DestroyComponent(c);
            else o.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            void Collect(GameObject g) { all.Add(g); foreach (var ch in g.m_Transform.m_Children) Collect(ch.m_GameObject); }
            Collect(go);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_EnabledState) Disable(b);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) Forget(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_EnabledState) Disable(b);
                if (b.m_Awoken) Send(b, "OnDestroy");
            }
            c.m_GameObject.m_Components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
        }

        internal static void ProcessDestroys()
        {
            for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
                if (s_DelayedDestroy[i].time <= Time.s_Time + 1e-5)
                {
                    if (!s_PendingDestroy.Contains(s_DelayedDestroy[i].obj)) s_PendingDestroy.Add(s_DelayedDestroy[i].obj);
                    s_DelayedDestroy.RemoveAt(i);
                }
            for (int pass = 0; pass < 100 && s_PendingDestroy.Count > 0; pass++)
            {
                var list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null || go.m_Hidden) return;
            if (go.m_Transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_DontDestroy = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Routine = routine, m_Owner = owner, m_MethodName = methodName };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_LastFrame = Time.s_FrameCount;
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.m_Done) return;
            if (!more) { Finish(co); return; }
            switch (co.m_Routine.Current)
            {
                case WaitForSeconds w: co.m_Wait = Coroutine.Wait.Seconds; co.m_ResumeTime = Time.s_Time + w.m_Seconds; break;
                case WaitForEndOfFrame _: co.m_Wait = Coroutine.Wait.EndOfFrame; break;
                case AsyncOperation a: co.m_Wait = Coroutine.Wait.Async; co.m_Async = a; break;
                case Coroutine child: WaitFor(co, child); break;
                case IEnumerator nested: WaitFor(co, StartCoroutine(co.m_Owner, nested, null)); break;
                default: co.m_Wait = Coroutine.Wait.Frame; break;
            }
        }

        static void WaitFor(Coroutine co, Coroutine child)
        {
            if (child == null || child.m_Done) { co.m_Wait = Coroutine.Wait.Frame; return; }
            co.m_Wait = Coroutine.Wait.Child;
            child.m_Waiters.Add(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (var w in co.m_Waiters)
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Child)
                {
                    if (w.m_Owner.m_Destroyed) w.m_Done = true;
                    else Step(w);
                }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                bool fresh = co.m_LastFrame < Time.s_FrameCount;
                switch (co.m_Wait)
                {
                    case Coroutine.Wait.EndOfFrame: if (endOfFrame) Step(co); break;
                    case Coroutine.Wait.Frame: if (!endOfFrame && fresh) Step(co); break;
                    case Coroutine.Wait.Seconds: if (!endOfFrame && fresh && Time.s_Time + 1e-5 >= co.m_ResumeTime) Step(co); break;
                    case Coroutine.Wait.Async: if (!endOfFrame && fresh && co.m_Async.isDone) Step(co); break;
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in s_Coroutines)
                if (!co.m_Done && ReferenceEquals(co.m_Owner, owner) && which(co)) co.m_Done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
            => s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.s_Time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (var e in s_Invokes)
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
            => s_Invokes.Exists(e => !e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method));

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.cancelled || e.target.m_Destroyed) { e.cancelled = true; continue; }
                if (Time.s_Time + 1e-5 < e.time) continue;
                if (e.repeat > 0) e.time += e.repeat; else e.cancelled = true;
                var m = FindMethod(e.target.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                else Invoke(e.target, m, null);
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // ---- the frame ----
        internal static void RunFrame()
        {
            Time.Advance();
            RunStarts();
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines(false);
            ForEachBehaviour("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys();
            UpdateAsyncOps();
            if (s_PendingLoad >= 0)
            {
                int index = s_PendingLoad;
                s_PendingLoad = -1;
                LoadScene(index);
                if (s_LoadingOp != null) { s_LoadingOp.progress = 1f; s_LoadingOp.isDone = true; s_LoadingOp = null; }
            }
            Input.EndFrame();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_PendingStart.Count > 0; pass++)
            {
                var list = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (var b in list)
                    if (!b.m_Destroyed && !b.m_Started && b.m_EnabledState) { b.m_Started = true; Send(b, "Start"); }
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed) continue;
                var comps = go.m_Components;
                for (int i = 0; i < comps.Count; i++)
                    if (comps[i] is Behaviour b && b.m_Started && b.m_EnabledState && !b.m_Destroyed) Send(b, message);
            }
        }

        // ---- scenes ----
        internal static void RequestLoad(int index) => s_PendingLoad = index;

        /// <summary>
        /// The operation's priority is never read here; Unity uses it to order async operations
        /// that are waiting to run.
        /// </summary>
        internal static AsyncOperation RequestLoadAsync(int index)
        {
            var op = new AsyncOperation { m_Scene = index, m_Started = Time.unscaledTime };
            s_AsyncOps.Add(op);
            return op;
        }

        static void UpdateAsyncOps()
        {
            foreach (var op in s_AsyncOps.ToArray())
            {
                op.progress = Math.Min(0.9f, 0.9f * (Time.unscaledTime - op.m_Started) / 0.5f);
                if (op.progress >= 0.9f && op.allowSceneActivation && s_PendingLoad < 0 && s_LoadingOp == null)
                {
                    s_PendingLoad = op.m_Scene;
                    s_LoadingOp = op;
                    s_AsyncOps.Remove(op);
                }
            }
        }

        internal static int SceneIndex(string name) => s_Scenes.FindIndex(s => s.name == name);

        // Destroys what is not kept, builds the scene's objects (Awake/OnEnable), then sends OnLevelWasLoaded
        // (not for the first scene, as in Unity).
        internal static void LoadScene(int index, bool sendLoaded = true)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded: the build has " + s_Scenes.Count + " scenes.");
                return;
            }
            ProcessDestroys();
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyGameObject(go);
            ProcessDestroys();
            Application.s_LoadedLevel = index;
            Application.s_LoadedLevelName = s_Scenes[index].name;
            foreach (var root in Prefabs.LoadScene(Path.Combine(s_AssetsDir, "Scenes", s_Scenes[index].file)))
                if (!root.m_Destroyed && root.activeInHierarchy) Activate(root);
            if (!sendLoaded) return;
            var args = new object[] { index };
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is Behaviour b) || !b.m_Awoken || b.m_Destroyed) continue;
                    var m = FindMethod(b.GetType(), "OnLevelWasLoaded", 1);
                    if (m != null && m.GetParameters()[0].ParameterType == typeof(int)) Invoke(b, m, args);
                    else if ((m = FindMethod(b.GetType(), "OnLevelWasLoaded", 0)) != null) Invoke(b, m, null);
                }
            }
        }

        // OnApplicationQuit to every behaviour, then everything is destroyed as when play mode ends:
        // the scene first, then what was kept across loads.
        internal static void Quit()
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Send(b, "OnApplicationQuit");
            foreach (var kept in new[] { false, true })
            {
                foreach (var go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_DontDestroy == kept) DestroyGameObject(go);
                ProcessDestroys();
            }
            PlayerPrefs.Save();
        }
    }
}
