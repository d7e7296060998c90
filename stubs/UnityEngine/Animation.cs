// Stand-in for the game engine's animation components (legacy Animation and Animator), written
// from the calls in src/: nothing moves; they keep which state plays and for how long, and the
// Animator calls the events of the playing clip. A state the code names is made on demand with
// a placeholder clip of one second, as the missing prefab would have held it; a state the
// controller enters while a bool parameter holds is entered when the code sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public class AnimationState
    {
        internal Animation owner;
        internal bool playing;
        float timeBase;
        float startedAt;
        float speedValue = 1f;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }

        public float speed
        {
            get { return speedValue; }
            set { Rebase(); speedValue = value; }
        }
        public float time
        {
            get { return playing ? timeBase + (Time.time - startedAt) * speedValue : timeBase; }
            set { timeBase = value; startedAt = Time.time; }
        }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        void Rebase() { timeBase = time; startedAt = Time.time; }

        internal void Start(float at)
        {
            timeBase = 0f;
            startedAt = at;
            playing = true;
        }

        internal void StopAndRewind() { playing = false; timeBase = 0f; startedAt = Time.time; }

        // When a state that plays once reaches its end (infinity for looping ones).
        internal float EndTime()
        {
            WrapMode mode = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || speedValue == 0f) return float.PositiveInfinity;
            float left = speedValue > 0f ? length - timeBase : -timeBase;
            return startedAt + left / speedValue;
        }
    }

    public class Animation : Behaviour, IEngineHook
    {
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] List<AnimationState> queued;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        Dictionary<string, AnimationState> States
        {
            get { return states ?? (states = new Dictionary<string, AnimationState>()); }
        }
        List<AnimationState> Queue
        {
            get { return queued ?? (queued = new List<AnimationState>()); }
        }

        AnimationState State(string name)
        {
            if (name == null) return null;
            if (!States.TryGetValue(name, out AnimationState s))
            {
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                s = new AnimationState { owner = this, name = name, clip = c };
                States[name] = s;
            }
            return s;
        }

        // Ends the states whose time has run out and starts queued ones, at the instant they would have.
        void Advance()
        {
            if (states == null) return;
            float now = Time.time;
            while (true)
            {
                float lastEnd = float.NegativeInfinity;
                bool anyPlaying = false;
                foreach (AnimationState s in states.Values)
                {
                    if (!s.playing) continue;
                    float end = s.EndTime();
                    if (end <= now) { s.StopAndRewind(); lastEnd = Math.Max(lastEnd, end); }
                    else anyPlaying = true;
                }
                if (anyPlaying || queued == null || queued.Count == 0) return;
                AnimationState next = queued[0];
                queued.RemoveAt(0);
                next.Start(float.IsNegativeInfinity(lastEnd) ? now : lastEnd);
            }
        }

        /// <summary>
        /// Any non-null name gets a state here, so this never gives null for one, while Unity's
        /// indexer gives null for a name with no clip added.
        /// </summary>
        public AnimationState this[string name] { get { Advance(); return State(name); } }
        public AnimationClip GetClip(string name) { return State(name)?.clip; }

        public bool isPlaying
        {
            get
            {
                Advance();
                if (states != null) foreach (AnimationState s in states.Values) if (s.playing) return true;
                return false;
            }
        }
        public bool IsPlaying(string name)
        {
            Advance();
            return states != null && states.TryGetValue(name, out AnimationState s) && s.playing;
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            Advance();
            AnimationState target = State(animation);
            if (target == null) return false;
            Queue.Clear();
            foreach (AnimationState s in States.Values) if (s != target && s.playing) s.StopAndRewind();
            if (!target.playing) target.Start(Time.time);
            return true;
        }
        /// <summary>
        /// The fade length is ignored and the switch is instant, whereas Unity blends the two
        /// states over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f); }
        /// <summary>
        /// The named state itself is queued and returned, with no fade; Unity queues a copy of the
        /// state and returns that copy.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            Advance();
            AnimationState s = State(animation);
            if (!isPlaying) Play(animation);
            else Queue.Add(s);
            return s;
        }

        public void Rewind() { foreach (AnimationState s in States.Values) s.time = 0f; }
        public void Rewind(string name) { State(name).time = 0f; }

        public void Stop()
        {
            Queue.Clear();
            foreach (AnimationState s in States.Values) s.StopAndRewind();
        }
        public void Stop(string name) { State(name).StopAndRewind(); }

        void IEngineHook.OnEngineEnable(bool enabled)
        {
            if (enabled && playAutomatically && clip != null) Play();
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) { return name == stateName || name == "Base Layer." + stateName; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour, IEngineHook
    {
        [NonSerialized] Dictionary<string, float> floats;
        [NonSerialized] Dictionary<string, bool> bools;
        [NonSerialized] Dictionary<string, int> ints;
        [NonSerialized] Vector3[] ikPositions;
        [NonSerialized] float[] ikWeights;
        string stateName = "";
        float stateStart;
        float eventsDone;

        static readonly List<Animator> animators = new List<Animator>();
        static Animator() { EngineRuntime.AfterUpdate += FireEvents; }
        public Animator() { animators.Add(this); }
        internal override void OnComponentDestroyed() { animators.Remove(this); }

        // The playing state's clip (the controller's clip of that name) calls the functions of the
        // events it has played past since the last frame.
        static void FireEvents()
        {
            foreach (Animator a in animators.ToArray())
            {
                if (a.destroyed || a.go == null || !a.enabled || !a.go.activeInHierarchy) continue;
                float t = (Time.time - a.stateStart) * a.speed, from = a.eventsDone;
                a.eventsDone = t;
                foreach (AnimationClip clip in a.runtimeAnimatorController.animationClips)
                    if (clip.name == a.stateName)
                        foreach (AnimationEvent e in clip.events)
                            if (e.time > from && e.time <= t) a.go.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
            }
        }

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        Dictionary<string, float> Floats { get { return floats ?? (floats = new Dictionary<string, float>()); } }
        Dictionary<string, bool> Bools { get { return bools ?? (bools = new Dictionary<string, bool>()); } }
        Dictionary<string, int> Ints { get { return ints ?? (ints = new Dictionary<string, int>()); } }

        // A state's normalized time grows by one a second from its start (a placeholder clip lasts one second).
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        /// <summary>
        /// The layer is ignored; one state is kept for the whole animator.
        /// </summary>
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime) && stateName == this.stateName) return;
            this.stateName = stateName ?? "";
            stateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
            eventsDone = -1f;
        }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

        /// <summary>
        /// length is always 1, and normalizedTime is the seconds since the state began, unaffected
        /// by speed or by the clip; in Unity both come from the playing clip, and normalizedTime
        /// grows with speed.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = stateName, normalizedTime = Time.time - stateStart, length = 1f };
        }
        /// <summary>
        /// Gives a new clip that carries only the state's name, not the controller's clip as Unity
        /// does.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = stateName }, weight = 1f } };
        }

        public void SetFloat(string name, float value) { Floats[name] = value; }
        public float GetFloat(string name) { return Floats.TryGetValue(name, out float v) ? v : 0f; }
        // A state entered while its bool holds goes back to the default state when the bool no longer does.
        public void SetBool(string name, bool value)
        {
            Bools[name] = value;
            if (!runtimeAnimatorController.boolStates.TryGetValue(name, out string state)) return;
            if (value) Play(state);
            else if (stateName == state) Play("");
        }
        public bool GetBool(string name) { return Bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { Ints[name] = value; }
        public int GetInteger(string name) { return Ints.TryGetValue(name, out int v) ? v : 0; }
        /// <summary>
        /// A trigger is kept as a bool that stays set until ResetTrigger, because no transition
        /// consumes it as one would in Unity.
        /// </summary>
        public void SetTrigger(string name) { Bools[name] = true; }
        public void ResetTrigger(string name) { Bools[name] = false; }

        /// <summary>
        /// IK goals and weights are only stored here and never move any bone.
        /// </summary>
        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
            if (ikWeights == null) ikWeights = new float[4];
            ikWeights[(int)goal] = value;
        }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
            if (ikPositions == null) ikPositions = new Vector3[4];
            ikPositions[(int)goal] = goalPosition;
        }

        // As in the engine, an animator that is enabled starts over from its default state.
        void IEngineHook.OnEngineEnable(bool enabled)
        {
            if (!enabled) return;
            stateName = "";
            stateStart = Time.time;
        }
    }
}
