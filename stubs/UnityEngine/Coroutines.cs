// Stands in for part of the Unity engine: coroutines, the yield instructions and Invoke by name,
// run by the player loop (Player.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartupAsDouble + seconds;
                return Time.realtimeSinceStartupAsDouble < until;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal long resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;
        internal CustomYieldInstruction custom;
        internal AsyncOperation async;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>
    /// Only isDone and progress exist here. Unity's AsyncOperation also has allowSceneActivation,
    /// priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;

        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.IsAlive() || !mb.gameObject.activeInHierarchy)
            {
                Debug.Error("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(mb, routine);
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Messages.LogException(e, co.owner, "coroutine");
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.resumeFrame = Engine.frameCount + 1;
            co.resumeTime = 0;
            co.waitFor = null;
            co.custom = null;
            co.async = null;
            if (y is WaitForSeconds w) co.resumeTime = Time.timeAsDouble + w.seconds;
            else if (y is Coroutine c) co.waitFor = c;
            else if (y is CustomYieldInstruction cy) co.custom = cy;
            else if (y is AsyncOperation ao) co.async = ao;
            else if (y is IEnumerator nested) co.waitFor = Start(co.owner, nested);
        }

        /// <summary>Resumes, in start order, each coroutine whose wait is over.</summary>
        internal static void Resume()
        {
            Coroutine[] now = running.ToArray();
            foreach (Coroutine co in now)
            {
                if (co.done) continue;
                if (!co.owner.IsAlive()) { co.done = true; continue; }
                if (Engine.frameCount < co.resumeFrame) continue;
                if (co.resumeTime > 0 && Time.timeAsDouble + 1e-6 < co.resumeTime) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.async != null && !co.async.isDone) continue;
                if (co.custom != null)
                {
                    bool wait;
                    try { wait = co.custom.keepWaiting; }
                    catch (Exception e) { Messages.LogException(e, co.owner, "coroutine"); co.done = true; continue; }
                    if (wait) continue;
                }
                Step(co);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour mb, Coroutine co)
        {
            if (co != null && ReferenceEquals(co.owner, mb)) co.done = true;
        }

        internal static void Stop(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine co in running)
                if (ReferenceEquals(co.owner, mb) && ReferenceEquals(co.routine, routine)) co.done = true;
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine co in running)
                if (ReferenceEquals(co.owner, mb)) co.done = true;
        }
    }

    internal static class Invokes
    {
        sealed class Pending
        {
            internal Component target;
            internal string method;
            internal Action action;
            internal double due;
            internal long frame;
        }

        static readonly List<Pending> pending = new List<Pending>();

        internal static void Add(MonoBehaviour mb, string method, float delay)
        {
            pending.Add(new Pending { target = mb, method = method, due = Time.timeAsDouble + delay, frame = Engine.frameCount + 1 });
        }

        /// <summary>An engine component's own timed call (e.g. the video player's events).</summary>
        internal static void Schedule(Component owner, float delay, Action action)
        {
            pending.Add(new Pending { target = owner, action = action, due = Time.timeAsDouble + delay, frame = Engine.frameCount + 1 });
        }

        internal static void Cancel(MonoBehaviour mb, string method)
        {
            pending.RemoveAll(p => ReferenceEquals(p.target, mb) && p.action == null && (method == null || p.method == method));
        }

        internal static void Run()
        {
            double now = Time.timeAsDouble + 1e-6;
            Predicate<Pending> isDue = p => p.due <= now && p.frame <= Engine.frameCount;
            List<Pending> due = pending.FindAll(isDue);
            pending.RemoveAll(isDue);
            foreach (Pending p in due.OrderBy(x => x.due))
            {
                if (!p.target.IsAlive()) continue;
                if (p.action != null)
                {
                    try { p.action(); }
                    catch (Exception e) { Messages.LogException(e, p.target, "event"); }
                    continue;
                }
                MethodInfo m = Messages.FindMethod(p.target.GetType(), p.method, 0);
                if (m == null)
                {
                    Debug.Error("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                    continue;
                }
                Messages.Call(p.target, m, null, "Invoke");
            }
        }
    }
}
