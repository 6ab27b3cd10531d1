// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with persistent calls (serialized, so prefabs
// and clones keep them; a method named on a target) and runtime listeners. Invoke runs persistent calls, then listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

    /// <summary>One call wired in a scene or prefab: a method of the target, with an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode = PersistentListenerMode.EventDefined;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal object FixedArgument => mode switch
        {
            PersistentListenerMode.Object => objectArgument,
            PersistentListenerMode.Int => intArgument,
            PersistentListenerMode.Float => floatArgument,
            PersistentListenerMode.String => stringArgument,
            PersistentListenerMode.Bool => boolArgument,
            _ => null
        };
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Runtime;

        List<PersistentCall> Persistent => m_PersistentCalls ??= new List<PersistentCall>();
        List<Delegate> Runtime => m_Runtime ??= new List<Delegate>();

        /// <summary>Adds a persistent call; argument (string, int, float, bool or Object) is the fixed argument, if any.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            // Unity's runtime UnityEventBase has no such method. In Unity, persistent calls are
            // added through the editor-only UnityEventTools, which takes a typed UnityAction
            // rather than a method name. The stub takes a name and also accepts long and double,
            // narrowing them to int and float.
            var call = new PersistentCall { target = target, methodName = methodName };
            switch (argument)
            {
                case null: call.mode = PersistentListenerMode.EventDefined; break;
                case string s: call.mode = PersistentListenerMode.String; call.stringArgument = s; break;
                case int i: call.mode = PersistentListenerMode.Int; call.intArgument = i; break;
                case long l: call.mode = PersistentListenerMode.Int; call.intArgument = (int)l; break;
                case float f: call.mode = PersistentListenerMode.Float; call.floatArgument = f; break;
                case double d: call.mode = PersistentListenerMode.Float; call.floatArgument = (float)d; break;
                case bool b: call.mode = PersistentListenerMode.Bool; call.boolArgument = b; break;
                case Object o: call.mode = PersistentListenerMode.Object; call.objectArgument = o; break;
                default: throw new ArgumentException("Unsupported persistent argument type " + argument.GetType().Name);
            }
            Persistent.Add(call);
        }

        public int GetPersistentEventCount() => Persistent.Count;
        public Object GetPersistentTarget(int index) => Persistent[index].target;
        public string GetPersistentMethodName(int index) => Persistent[index].methodName;

        /// <summary>Removes the listeners added from code; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => Runtime.Clear();

        protected void AddDelegate(Delegate d) { if (d != null) Runtime.Add(d); }
        /// <summary>
        /// List.Remove drops only the first equal delegate, so a listener added twice still runs
        /// once after one removal. Unity's RemoveListener removes every runtime call with the same
        /// target and method.
        /// </summary>
        protected void RemoveDelegate(Delegate d) => Runtime.Remove(d);
        protected Delegate[] RuntimeSnapshot() => Runtime.ToArray();

        /// <summary>Runs the persistent calls. eventArgs are the event's own values (none for UnityEvent).</summary>
        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var call in Persistent.ToArray())
            {
                if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                object fixedArg = call.FixedArgument;
                object[] args;
                MethodInfo m;
                if (call.mode == PersistentListenerMode.EventDefined)
                {
                    m = FindMethod(call.target.GetType(), call.methodName, eventArgs);
                    // For UnityEvent<T0>, a dynamic call falls back to a parameterless method of
                    // that name when no method takes the event's argument. Unity binds an
                    // EventDefined call only to a method whose parameters match the event's types.
                    args = m != null && m.GetParameters().Length == 0 ? new object[0] : eventArgs;
                }
                else if (call.mode == PersistentListenerMode.Void)
                {
                    m = FindMethod(call.target.GetType(), call.methodName, new object[0], exactCount: true);
                    args = new object[0];
                }
                else
                {
                    args = new[] { fixedArg };
                    m = FindMethod(call.target.GetType(), call.methodName, args, exactCount: true);
                    if (m != null) args = new[] { ConvertArg(fixedArg, m.GetParameters()[0].ParameterType) };
                }
                if (m == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.target.GetType().Name + "." + call.methodName + " fits the call");
                    continue;
                }
                try { m.Invoke(m.IsStatic ? null : call.target, args); }
                catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        // A public method (as Unity lets a persistent call reach only those, declared here or inherited) taking the given arguments, or no arguments
        // unless exactCount.
        static MethodInfo FindMethod(Type type, string name, object[] args, bool exactCount = false)
        {
            MethodInfo none = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) { none ??= m; continue; }
                    if (ps.Length != args.Length) continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++) fits = Fits(args[i], ps[i].ParameterType);
                    if (fits) return m;
                }
            }
            return exactCount && args.Length > 0 ? null : none;
        }

        static bool Fits(object arg, Type p)
        {
            if (arg == null) return !p.IsValueType;
            if (p.IsInstanceOfType(arg)) return true;
            return (arg is int || arg is float) && (p == typeof(int) || p == typeof(float) || p == typeof(double) || p == typeof(long));
        }

        static object ConvertArg(object arg, Type p) => arg != null && !p.IsInstanceOfType(arg) ? Convert.ChangeType(arg, p) : arg;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var d in RuntimeSnapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var d in RuntimeSnapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
