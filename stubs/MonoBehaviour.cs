/*
 * Stand-in for MonoBehaviour and Unity's coroutines: StartCoroutine runs a routine up to its
 * first yield at once; the by-name forms look the method up on this behaviour (private too), run
 * a void method once, and log an error for a missing one; yields on null, WaitForSeconds,
 * WaitForEndOfFrame, WWW, AsyncOperation and other coroutines; Invoke / CancelInvoke timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<(string name, float due)> invokes = new List<(string, float)>();

        internal override void CloneState()
        {
            awoken = started = false;
            invokes = new List<(string, float)>();
        }

        internal override void OnDeactivated()
        {
            foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Host.Method(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object result;
            try { result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException ex) { Host.Report(ex.InnerException); return null; }
            return result is IEnumerator e ? StartCoroutine(e, methodName) : null;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.time + time)); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.name == methodName); }

        internal void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(i);
                // A name with no matching method is dropped without a message here, whereas Unity
                // logs that the invoked method couldn't be called.
                if (!destroyed && gameObject.activeInHierarchy) Host.Send(this, i.name);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly IEnumerator routine;
        internal bool done;
        object waitingOn;
        int readyFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal bool Ready(bool endOfFrame)
        {
            switch (waitingOn)
            {
                case WaitForEndOfFrame _: return endOfFrame && Host.frameCount >= readyFrame;
                case WaitForSeconds w: return !endOfFrame && Time.time + 1e-4f >= w.until;
                case WWW www: return !endOfFrame && www.isDone;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case Coroutine c: return !endOfFrame && c.done;
                // Any other yielded value, a bare IEnumerator included, only waits one frame here;
                // Unity runs a yielded IEnumerator as a nested coroutine and resumes the outer one
                // once it finishes.
                default: return !endOfFrame && Host.frameCount >= readyFrame;
            }
        }

        internal void Step()
        {
            try
            {
                if (done || !routine.MoveNext()) { done = true; return; }
            }
            catch (Exception ex)
            {
                done = true;
                Host.Report(ex);
                return;
            }
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w) w.until = Time.time + w.seconds;
            readyFrame = waitingOn is WaitForEndOfFrame && !Host.inEndOfFrame ? Host.frameCount : Host.frameCount + 1;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
