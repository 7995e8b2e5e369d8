// Stand-in for DG.Tweening.Plugins (DOTween): the option structs and the interpolation of each tweened type.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }

    /// <summary>
    /// This struct is empty here, unlike DOTween's VectorOptions, which holds snapping and
    /// axis-constraint settings. As a result, every vector tween moves all of its components
    /// without snapping.
    /// </summary>
    public struct VectorOptions { }

    public struct QuaternionOptions { }

    public struct ColorOptions
    {
        internal bool alphaOnly; // fades: only the alpha is tweened, the colour is kept
    }
}

namespace DG.Tweening.Plugins.Core
{
    // Works out a tween's value from its start and end values and the eased progress (0..1).
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        internal abstract T1 Evaluate(TPlugOptions options, T1 start, T2 end, float eased, DOGetter<T1> getter);
    }
}

namespace DG.Tweening.Plugins
{
    internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();

        internal override float Evaluate(FloatOptions o, float start, float end, float e, DOGetter<float> getter)
        {
            return start + (end - start) * e;
        }
    }

    internal sealed class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();

        internal override Vector2 Evaluate(VectorOptions o, Vector2 s, Vector2 end, float e, DOGetter<Vector2> getter)
        {
            return new Vector2(s.x + (end.x - s.x) * e, s.y + (end.y - s.y) * e);
        }
    }

    internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();

        internal override Vector3 Evaluate(VectorOptions o, Vector3 s, Vector3 end, float e, DOGetter<Vector3> getter)
        {
            return new Vector3(s.x + (end.x - s.x) * e, s.y + (end.y - s.y) * e, s.z + (end.z - s.z) * e);
        }
    }

    internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();

        internal override Color Evaluate(ColorOptions o, Color s, Color end, float e, DOGetter<Color> getter)
        {
            float a = s.a + (end.a - s.a) * e;
            if (o.alphaOnly)
            {
                Color c = getter();
                return new Color(c.r, c.g, c.b, a);
            }
            return new Color(s.r + (end.r - s.r) * e, s.g + (end.g - s.g) * e, s.b + (end.b - s.b) * e, a);
        }
    }

    // RotateMode.Fast: each Euler angle turns the short way (at most 180 degrees) to the end angles.
    internal sealed class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

        internal override Quaternion Evaluate(QuaternionOptions o, Quaternion s, Vector3 end, float e, DOGetter<Quaternion> getter)
        {
            Vector3 from = s.eulerAngles;
            return Quaternion.Euler(new Vector3(
                from.x + ShortAngle(end.x - from.x) * e,
                from.y + ShortAngle(end.y - from.y) * e,
                from.z + ShortAngle(end.z - from.z) * e));
        }

        private static float ShortAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }
    }
}
