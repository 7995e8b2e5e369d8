// Stand-in for DG.Tweening.DOTween (DOTween): creates tweens and sequences and plays them each frame of the player loop.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Create(getter, setter, endValue, duration, ColorPlugin.Instance, null);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Create(getter, setter, endValue, duration, Vector2Plugin.Instance, null);
        }

        // Completes every playing tween (not the ones nested in sequences) and returns how many.
        public static int CompleteAll(bool withCallbacks = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Live())
            {
                if (t.owner != null || t.killed || t.completed) continue;
                t.CompleteNow(withCallbacks);
                n++;
            }
            return n;
        }

        // Kills every tween without callbacks (the start and the tests call it between scenes).
        public static void Clear(bool destroy = false)
        {
            TweenManager.Clear();
        }
    }

    // Holds the tweens that play by themselves and advances them when the player loop raises
    // Engine.TweenUpdate. A tween plays from the frame after the one it was made in.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static TweenerCore<T1, T2, TO> Create<T1, T2, TO>(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            ABSTweenPlugin<T1, T2, TO> plugin, object target, TO options = default(TO)) where TO : struct
        {
            TweenerCore<T1, T2, TO> t = new TweenerCore<T1, T2, TO>();
            t.getter = getter;
            t.setter = setter;
            t.endValue = endValue;
            t.duration = duration;
            t.plugin = plugin;
            t.target = target;
            t.plugOptions = options;
            Add(t);
            return t;
        }

        internal static void Add(Tween t)
        {
            // Subscribing again each time keeps exactly one subscription, even if the engine was reset.
            UnityEngine.Engine.TweenUpdate -= Update;
            UnityEngine.Engine.TweenUpdate += Update;
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
        }

        internal static Tween[] Live()
        {
            tweens.RemoveAll(Dead);
            return tweens.ToArray();
        }

        internal static void Clear()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        private static bool Dead(Tween t) { return t.owner != null || t.killed || t.completed; }

        private static void Update()
        {
            foreach (Tween t in Live())
            {
                if (Dead(t) || t.createdFrame == Time.frameCount) continue;
                float dt = t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                t.Goto(t.elapsed + dt, true, true, true);
            }
            tweens.RemoveAll(Dead);
        }
    }
}
