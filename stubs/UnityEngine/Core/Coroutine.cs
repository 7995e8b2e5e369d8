// Stand-in for UnityEngine.Coroutine and the yield instructions (Unity engine): coroutines run by the player
// loop (null = next frame, WaitForSeconds in scaled time, WaitForSecondsRealtime in unscaled time,
// WaitForEndOfFrame at the end of the frame, a yielded IEnumerator or Coroutine runs nested).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike the engine's CustomYieldInstruction, this one does not implement IEnumerator, so it
    /// has no MoveNext or Current and can only be yielded, not stepped through by hand.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float waitTime;
        private float until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
        // The wait starts when it is yielded, so one instance can be yielded again.
        internal void Begin() { until = Time.unscaledTime + waitTime; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait { Frame, Seconds, EndOfFrame, Other, Custom }

        internal static readonly List<Coroutine> all = new List<Coroutine>();

        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        private Wait wait;
        private int readyFrame;
        private float until;
        private CustomYieldInstruction custom;
        private List<Coroutine> waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            owner.coroutines.Add(this);
            all.Add(this);
        }

        // Runs the routine up to its next yield and schedules the resume.
        internal void Advance()
        {
            if (done) return;
            object current;
            try
            {
                if (!routine.MoveNext()) { Finish(); return; }
                current = routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish();
                return;
            }
            if (done) return;
            Schedule(current);
        }

        private void Schedule(object y)
        {
            readyFrame = Time.frameCount + 1;
            wait = Wait.Frame;
            if (y is WaitForSeconds)
            {
                wait = Wait.Seconds;
                until = Time.time + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                wait = Wait.EndOfFrame;
                readyFrame = Engine.inStep && !Engine.inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            }
            else if (y is CustomYieldInstruction)
            {
                custom = (CustomYieldInstruction)y;
                wait = Wait.Custom;
                if (custom is WaitForSecondsRealtime) ((WaitForSecondsRealtime)custom).Begin();
            }
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine inner = y as Coroutine;
                if (inner == null)
                {
                    inner = new Coroutine(owner, (IEnumerator)y);
                    inner.Advance();
                }
                if (!inner.done)
                {
                    wait = Wait.Other;
                    if (inner.waiters == null) inner.waiters = new List<Coroutine>();
                    inner.waiters.Add(this);
                }
            }
        }

        private void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
            if (waiters == null) return;
            foreach (Coroutine w in waiters)
                if (!w.done && w.owner.IsAlive && w.owner.gameObject.activeInHierarchy) w.Advance();
        }

        internal void Stop() { done = true; }

        // The coroutine step of the player loop.
        internal static void RunFrame()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || !c.OwnerRunning()) continue;
                if (Time.frameCount < c.readyFrame) continue;
                if (c.wait == Wait.Frame
                    || (c.wait == Wait.Seconds && Time.time >= c.until)
                    || (c.wait == Wait.Custom && !c.custom.keepWaiting))
                    c.Advance();
            }
            all.RemoveAll(c => c.done);
        }

        // The end of the frame: WaitForEndOfFrame resumes (a yield made now waits for the next frame's end).
        internal static void RunEndOfFrame()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || !c.OwnerRunning()) continue;
                if (c.wait == Wait.EndOfFrame && c.readyFrame <= Time.frameCount) c.Advance();
            }
            all.RemoveAll(c => c.done);
        }

        private bool OwnerRunning()
        {
            if (owner.IsAlive && owner.gameObject.activeInHierarchy) return true;
            done = true;
            return false;
        }
    }
}
