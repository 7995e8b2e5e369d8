// Stand-in for DG.Tweening.Core (DOTween): getter/setter delegates and TweenerCore, a tween of one value through them.
using System;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 startValue;
        internal T2 endValue;
        internal float duration;
        internal TPlugOptions plugOptions;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> plugin;

        internal TweenerCore() { }

        internal override float Duration { get { return duration; } }

        // A getter or setter that throws (its object is gone) kills the tween silently.
        internal override bool Startup()
        {
            try { startValue = getter(); return true; }
            catch (Exception) { return false; }
        }

        internal override bool Render(float time, bool update, bool nestedCallbacks)
        {
            float t = duration > 0f ? time / duration : 1f;
            if (t > 1f) t = 1f;
            float eased = time >= duration ? 1f : EaseValue(easeType, t);
            try { setter(plugin.Evaluate(plugOptions, startValue, endValue, eased, getter)); return true; }
            catch (Exception) { return false; }
        }
    }
}
