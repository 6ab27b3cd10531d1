// Stand-in for UnityEngine's animation types: Animator (parameters by name and a small table of states that stands in
// for the animator controller), AnimatorStateInfo, legacy Animation, AnimationClip, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly string m_Tag;
        readonly bool m_AnyName;

        internal AnimatorStateInfo(string name, string tag, bool anyName, float normalizedTime, float length, float speed, bool loop)
        {
            m_Name = name ?? ""; m_Tag = tag ?? ""; m_AnyName = anyName;
            this.normalizedTime = normalizedTime; this.length = length; this.speed = speed; this.loop = loop;
        }

        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get; }
        public bool loop { get; }
        /// <summary>
        /// Compares the bare state name only, so a layer-qualified name such as "Base Layer.Idle"
        /// never matches here, whereas Unity's IsName accepts it.
        /// </summary>
        public bool IsName(string name) => m_AnyName || name == m_Name;
        public bool IsTag(string tag) => (tag ?? "") == (m_Tag ?? "");
    }

    /// <summary>Keeps the parameters set by name. What the controller would do is given by a list of states (serialized,
    /// so a prefab can fill it): a state is entered when its parameter is a trigger that was set, or while its
    /// bool/int/float parameter equals its value, and on entry shows and hides the parts its clip would; a
    /// trigger-entered state lasts its length, then the parameter-matched state (or the default state) follows. The
    /// default state has no tag, is finished (normalizedTime 1, length 0) and answers IsName for any name.</summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name = "";
            public string tag = "";
            public string parameter = "";
            public float value = 1f;
            public float length = 1f;
            public bool loop;
            /// <summary>Animation event at the clip's end: the method sent to the object when a trigger-entered state ends.</summary>
            public string onEnd = "";
            /// <summary>What the clip turns on and off when the state is entered: paths below the object ("" is itself).</summary>
            public List<string> shows = new List<string>();
            public List<string> hides = new List<string>();
        }

        public List<State> states = new List<State>();
        [SerializeField] float m_Speed = 1f;

        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly HashSet<string> triggerNames = new HashSet<string>();
        int current = -1;
        bool timed;
        float enteredAt;

        public float speed { get => m_Speed; set => m_Speed = value; }

        public void SetBool(string name, bool value) { values[name] = value ? 1f : 0f; Evaluate(); }
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v != 0f;
        public void SetInteger(string name, int value) { values[name] = value; Evaluate(); }
        public int GetInteger(string name) => values.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetFloat(string name, float value) { values[name] = value; Evaluate(); }
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? v : 0f;
        public void SetTrigger(string name) { triggers.Add(name); triggerNames.Add(name); Evaluate(); }
        public void ResetTrigger(string name) => triggers.Remove(name);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            int i = states.FindIndex(s => s.name == stateName);
            // An unknown state name is ignored without a message, where Unity logs a warning that
            // the state could not be found; the layer argument is ignored as well.
            if (i < 0) return;
            Enter(i, true);
            enteredAt -= normalizedTime * states[i].length / Math.Max(Math.Abs(m_Speed), 1e-6f);
        }
        /// <summary>
        /// Switches at once with no blend, unlike Unity, which fades over transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName, layer);
        /// <summary>
        /// Always false here, because states switch at once; Unity returns true while a transition
        /// is running.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public void Rebind() { values.Clear(); triggers.Clear(); current = -1; timed = false; }

        /// <summary>
        /// layerIndex is ignored: every layer reads the same single list of states.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Evaluate();
            if (current < 0) return new AnimatorStateInfo("", "", true, 1f, 0f, m_Speed, false);
            State s = states[current];
            return new AnimatorStateInfo(s.name, s.tag, false, Normalized(s), s.length, m_Speed, s.loop);
        }

        float Elapsed => (Time.time - enteredAt) * m_Speed;
        float Normalized(State s) => s.length > 0f ? Elapsed / s.length : 1f;

        void Enter(int index, bool byTrigger)
        {
            current = index;
            timed = byTrigger;
            enteredAt = Time.time;
            if (index < 0) return;
            foreach (string path in states[index].shows) Part(path)?.SetActive(true);
            foreach (string path in states[index].hides) Part(path)?.SetActive(false);
        }

        GameObject Part(string path) => (path == "" ? transform : transform.Find(path))?.gameObject;

        void Evaluate()
        {
            if (states == null) return;
            for (int i = 0; i < states.Count; i++)
            {
                if (!triggers.Remove(states[i].parameter)) continue;
                Enter(i, true);
                return;
            }
            if (current >= 0 && timed && (states[current].loop || Normalized(states[current]) < 1f)) return;
            string ended = current >= 0 && timed ? states[current].onEnd : "";
            int next = -1;
            for (int i = 0; i < states.Count; i++)
            {
                State s = states[i];
                if (string.IsNullOrEmpty(s.parameter) || triggerNames.Contains(s.parameter)) continue;
                if (Math.Abs(GetFloat(s.parameter) - s.value) < 1e-4f) { next = i; break; }
            }
            if (next != current || timed) Enter(next, false);
            if (!string.IsNullOrEmpty(ended)) SendMessage(ended);
        }

        void Update() => Evaluate();
    }

    public sealed class AnimationClip : Object
    {
        /// <summary>Length in seconds; a blank placeholder clip lasts 1 s.</summary>
        [SerializeField] float m_Length = 1f;
        public float frameRate = 60f;
        public WrapMode wrapMode;
        public bool legacy = true;
        public float length => m_Length;
    }

    /// <summary>Legacy animation player: a clip "plays" for its length (for ever when looping); nothing moves.</summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Animations = new List<AnimationClip>();
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        readonly Dictionary<string, AnimationClip> added = new Dictionary<string, AnimationClip>();
        string playing;
        AnimationClip playingClip;
        float startedAt;

        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }

        public AnimationClip GetClip(string name)
        {
            if (added.TryGetValue(name, out var c)) return c;
            if (m_Clip != null && m_Clip.name == name) return m_Clip;
            return m_Animations.Find(a => a != null && a.name == name);
        }
        public void AddClip(AnimationClip clip, string newName) => added[newName] = clip;
        public int GetClipCount() => added.Count + m_Animations.Count;

        public bool Play() => m_Clip != null && Play(m_Clip.name);
        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null) return false;
            playing = animation;
            playingClip = c;
            startedAt = Time.time;
            return true;
        }
        /// <summary>
        /// No fade: the clip starts at once, unlike Unity, which blends over fadeLength (0.3
        /// seconds when it is left out).
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }

        bool Running
        {
            get
            {
                if (playing == null || playingClip == null) return false;
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : playingClip.wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
                return Time.time - startedAt < playingClip.length;
            }
        }
        public bool isPlaying => Running;
        public bool IsPlaying(string name) => playing == name && Running;

        void Start()
        {
            if (playAutomatically && m_Clip != null) Play();
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>Keys joined by cubic Hermite segments using each key's tangents (a new Keyframe(time, value) has flat
    /// tangents); clamped before the first and after the last key.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Curve = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { foreach (var k in keys) AddKey(k); }

        public Keyframe[] keys
        {
            get => m_Curve.ToArray();
            set { m_Curve.Clear(); foreach (var k in value) AddKey(k); }
        }
        public int length => m_Curve.Count;
        public Keyframe this[int index] => m_Curve[index];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Curve.Count && m_Curve[i].time < key.time) i++;
            if (i < m_Curve.Count && m_Curve[i].time == key.time) return -1;
            m_Curve.Insert(i, key);
            return i;
        }
        public void RemoveKey(int index) => m_Curve.RemoveAt(index);

        public float Evaluate(float time)
        {
            if (m_Curve.Count == 0) return 0f;
            if (time <= m_Curve[0].time) return m_Curve[0].value;
            Keyframe last = m_Curve[m_Curve.Count - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Curve[i].time < time) i++;
            Keyframe a = m_Curve[i - 1], b = m_Curve[i];
            float dt = b.time - a.time;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
}
