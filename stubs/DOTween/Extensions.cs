// Stand-in for the DG.Tweening extension classes (DOTween): shortcut tweens on engine objects, tween settings and tween control.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// In this stub, mode is ignored and every rotation takes the short way for each angle,
        /// whereas DOTween honours RotateMode, including FastBeyond360 and the axis-add modes.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Create(() => target.rotation, x => target.rotation = x, endValue, duration, QuaternionPlugin.Instance, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create(() => target.localScale, x => target.localScale = x, endValue, duration, Vector3Plugin.Instance, target);
        }
    }

    public static class ShortcutExtensions46
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return TweenManager.Create(() => target.color, x => target.color = x, endValue, duration, ColorPlugin.Instance, target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            Color c = target.color;
            return TweenManager.Create(() => target.color, x => target.color = x, new Color(c.r, c.g, c.b, endValue), duration,
                ColorPlugin.Instance, target, new ColorOptions { alphaOnly = true });
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            Color c = target.color;
            return TweenManager.Create(() => target.color, x => target.color = x, new Color(c.r, c.g, c.b, endValue), duration,
                ColorPlugin.Instance, target, new ColorOptions { alphaOnly = true });
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Create(() => target.alpha, x => target.alpha = x, endValue, duration, FloatPlugin.Instance, target);
        }

        // snapping (whole numbers) is not used by the game's calls and is ignored.
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, Vector2Plugin.Instance, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorMin(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(() => target.anchorMin, x => target.anchorMin = x, endValue, duration, Vector2Plugin.Instance, target);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorMax(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(() => target.anchorMax, x => target.anchorMax = x, endValue, duration, Vector2Plugin.Instance, target);
        }
    }

    public static class TweenSettingsExtensions
    {
        // Only a tween that plays by itself uses its own update type; nested ones follow their sequence.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) s.AppendTween(t);
            return s;
        }

        // Plays t at the same time as the tween added before it (at the start when there is none).
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null) s.JoinTween(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null) s.AppendInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.AppendCallback(callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play by themselves from the frame after they are made, so Play has nothing to start.
        public static T Play<T>(this T t) where T : Tween
        {
            // DOTween's Play starts or resumes a paused tween, but this one only returns t.
            return t;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.completed;
        }

        // Jumps to the end; the tween's own OnComplete fires.
        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        // withCallbacks also fires the callbacks of the tweens and callbacks nested in a sequence.
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t != null) t.CompleteNow(withCallbacks);
        }
    }
}
