/*
 * Stand-in for Unity's legacy Animation (states by clip name with normalizedTime, speed,
 * wrapMode and length, evaluated once a frame and by Sample) and for the Animator, which keeps
 * its parameters and forgets them when its object is switched off, as a controller resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>A clip: its length, wrap mode and what it writes on the transform at a normalized time.</summary>
    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode = WrapMode.Once;
        public Action<Transform, float> sample;
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        public string name { get; internal set; }
        public float normalizedTime;
        public float speed = 1;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode };
        }
        internal override void CloneState()
        {
            states = states.Values.ToDictionary(s => s.name, s => new AnimationState
            { clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed, normalizedTime = s.normalizedTime, playing = s.playing });
        }

        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
        public bool IsPlaying(string name) { return this[name] != null && this[name].playing; }

        public bool Play()
        {
            AnimationState first = states.Values.FirstOrDefault();
            return first != null && Play(first.name);
        }
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState o in states.Values) if (o != s) o.playing = false;
            s.playing = true;
            return true;
        }
        public void Stop() { foreach (AnimationState s in states.Values) Rewind(s); }
        public void Stop(string name) { if (this[name] != null) Rewind(this[name]); }
        static void Rewind(AnimationState s) { s.playing = false; s.normalizedTime = 0; }

        public void Sample() { foreach (AnimationState s in states.Values.Where(s => s.playing)) s.clip.sample?.Invoke(transform, s.normalizedTime); }

        internal void Step(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.playing))
            {
                s.normalizedTime += s.speed * dt / Math.Max(s.length, 1e-4f);
                // A looping state's normalizedTime wraps back into 0 to 1 here, whereas Unity lets
                // it keep growing past 1 (2.5 after two and a half loops). PingPong is not
                // handled: like Once, it stops at 1 here, where Unity plays the clip back and
                // forth.
                if (s.wrapMode == WrapMode.Loop) s.normalizedTime -= (float)Math.Floor(s.normalizedTime);
                else if (s.normalizedTime > 1 && s.wrapMode != WrapMode.ClampForever) { s.normalizedTime = 1; s.playing = false; }
                s.clip.sample?.Invoke(transform, s.normalizedTime);
            }
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// A trigger is kept as a plain bool that stays true until SetBool clears it, whereas Unity
        /// resets a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        /// <summary>Every parameter with its value, for the host's "show".</summary>
        public IEnumerable<KeyValuePair<string, bool>> Parameters { get { return parameters; } }
        internal override void CloneState() { parameters = new Dictionary<string, bool>(parameters); }
        internal override void OnDeactivated() { parameters.Clear(); }
    }
}
