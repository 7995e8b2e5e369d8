// Stand-in for DG.Tweening Tween, Tweener and Sequence (DOTween): timed tweens and sequences driven by the player loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, OutQuart, OutExpo, OutCirc }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;                 // the object a shortcut tweens; a destroyed target kills the tween
        internal bool isIndependentUpdate;      // SetUpdate(true): unscaled time
        internal Ease easeType = Ease.OutQuad;  // the library's default ease
        internal float delay;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal Sequence owner;                // set when nested in a sequence, which then plays it
        internal bool started, completed, killed;
        internal float elapsed;                 // time since it started playing, delay included
        internal int createdFrame;              // it plays from the next frame on

        internal abstract float Duration { get; }
        internal float FullDuration { get { return delay + Duration; } }

        // Reads the start values; false when the target can't be read (the tween is then killed).
        internal abstract bool Startup();

        // Sets the target for a time in 0..Duration; false when the target can't be written.
        internal abstract bool Render(float time, bool update, bool nestedCallbacks);

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target != null && o == null;
        }

        // Moves the tween to a time since it started playing (delay included), starting it first
        // if needed. ownCallbacks fires OnStart/OnComplete, update fires OnUpdate, nestedCallbacks
        // the callbacks inside a sequence.
        internal void Goto(float time, bool ownCallbacks, bool update, bool nestedCallbacks)
        {
            if (killed || completed) return;
            if (TargetDestroyed()) { killed = true; return; }
            float full = FullDuration;
            if (time > full) time = full;
            elapsed = time;
            if (time < delay) return;
            if (!started)
            {
                started = true;
                if (ownCallbacks) Call(onStart);
                if (killed || completed) return;
                if (!Startup()) { killed = true; return; }
            }
            if (!Render(time - delay, update, nestedCallbacks)) { killed = true; return; }
            if (killed || completed) return;
            if (update && ownCallbacks) Call(onUpdate);
            if (killed || completed) return;
            if (time >= full)
            {
                completed = true;
                if (ownCallbacks) Call(onComplete);
            }
        }

        // Jumps to the end and fires OnComplete; withCallbacks also fires the callbacks inside a sequence.
        internal void CompleteNow(bool withCallbacks)
        {
            if (owner != null || killed || completed) return;
            Goto(FullDuration, true, false, withCallbacks);
        }

        // A throwing callback is logged and the tweens go on, as the library's safe mode does.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        internal static float EaseValue(Ease ease, float t)
        {
            float u = t - 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - u * u;
                case Ease.OutQuart: return 1f - u * u * u * u;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - u * u);
                default: return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastTweenPosition;

        internal Sequence() { easeType = Ease.Linear; }

        internal override float Duration { get { return duration; } }

        internal override bool Startup() { return true; }

        internal void Insert(float position, Tween t)
        {
            if (t == null || t == this) return;
            t.owner = this;
            items.Add(new Item { position = position, tween = t });
            lastTweenPosition = position;
            if (position + t.FullDuration > duration) duration = position + t.FullDuration;
        }

        internal void AppendTween(Tween t) { Insert(duration, t); }

        internal void JoinTween(Tween t) { Insert(lastTweenPosition, t); }

        internal void AppendInterval(float interval) { duration += interval; }

        internal void AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { position = duration, callback = callback });
        }

        // Children play in the order they were added; each one starts (and reads its start
        // values) when the sequence's time reaches its position.
        internal override bool Render(float time, bool update, bool nestedCallbacks)
        {
            foreach (Item item in items.ToArray())
            {
                if (killed || completed) return true;
                if (time < item.position) continue;
                if (item.callback != null)
                {
                    if (item.fired) continue;
                    item.fired = true;
                    if (nestedCallbacks) Call(item.callback);
                    continue;
                }
                item.tween.Goto(time - item.position, nestedCallbacks, update, nestedCallbacks);
            }
            return true;
        }
    }
}
