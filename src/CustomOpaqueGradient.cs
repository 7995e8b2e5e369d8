/*
 * Samples an ordered list of colour keys like an opaque gradient: Evaluate blends the two keys
 * around a time and holds the end colours outside their range. AddColorKey keeps the order only if
 * the list started sorted, since the constructor copies the array without sorting it. Blend
 * samples both gradients at their key times, mixes them by a fraction and sorts the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomOpaqueGradient
{
    private List<GradientColorKey> colors;

    public CustomOpaqueGradient(GradientColorKey[] colors)
    {
        this.colors = new List<GradientColorKey>(colors);
    }

    /// <summary>
    /// Inserts before the first key with a strictly later time, so a key with an equal time goes
    /// after the existing ones: keys 0, 0.5, 1 plus a new 0.5 give 0, 0.5, new 0.5, 1.
    /// </summary>
    public void AddColorKey(GradientColorKey colorKey)
    {
        for (int i = 0; i < colors.Count; i++)
        {
            if (colors[i].time > colorKey.time)
            {
                colors.Insert(i, colorKey);
                return;
            }
        }
        colors.Add(colorKey);
    }

    public Color Evaluate(float time)
    {
        // Needs at least one key; a single key gives a flat colour.
        if (colors.Count < 2)
        {
            return colors[0].color;
        }
        if (time < colors[0].time)
        {
            return colors[0].color;
        }
        // Time is at or past the first key here, so a match needs i of at least 1 and i - 1 stays
        // valid. Keys red at 0 and blue at 1 with time 0.25 stop at i = 1 and mix red into blue.
        for (int i = 0; i < colors.Count; i++)
        {
            if (time < colors[i].time)
            {
                return Color.Lerp(colors[i - 1].color, colors[i].color, time.Remap(colors[i - 1].time, colors[i].time, 0, 1));
            }
        }
        return colors[colors.Count - 1].color;
    }

    public CustomOpaqueGradient Blend(CustomOpaqueGradient gradient, float time)
    {
        // The longer key list drives the loop, and this gradient's on a tie; a fraction of 0 gives
        // this gradient's colours, 1 the other's.
        List<GradientColorKey> leftColors = gradient.colors.Count <= colors.Count ? colors : gradient.colors;
        List<GradientColorKey> rightColors = gradient.colors.Count <= colors.Count ? gradient.colors : colors;

        List<GradientColorKey> blendedColors = new List<GradientColorKey>();
        for (int i = 0; i < leftColors.Count; i++)
        {
            if (rightColors.Count > i)
            {
                if (leftColors[i].time == rightColors[i].time)
                {
                    blendedColors.Add(new GradientColorKey(
                        Color.Lerp(colors[i].color, gradient.colors[i].color, time),
                        leftColors[i].time));
                }
                else
                {
                    // Differing times add a key at each gradient's own time, so keys at 1 and 0.5
                    // give two keys.
                    blendedColors.Add(new GradientColorKey(
                        Color.Lerp(Evaluate(colors[i].time), gradient.Evaluate(colors[i].time), time),
                        colors[i].time));
                    blendedColors.Add(new GradientColorKey(
                        Color.Lerp(Evaluate(gradient.colors[i].time), gradient.Evaluate(gradient.colors[i].time), time),
                        gradient.colors[i].time));
                }
            }
            else
            {
                blendedColors.Add(new GradientColorKey(
                                Color.Lerp(Evaluate(leftColors[i].time), gradient.Evaluate(leftColors[i].time), time),
                                leftColors[i].time));
            }
        }
        // Keys from the two gradients are interleaved, so they are put back in time order.
        blendedColors.Sort((a, b) => a.time.CompareTo(b.time));
        return new CustomOpaqueGradient(blendedColors.ToArray());
    }

    private class GradientColorKeyComparer : IComparer<GradientColorKey>
    {
        public int Compare(GradientColorKey keyA, GradientColorKey keyB)
        {
            if (keyA.time < keyB.time)
            {
                return 0;
            }
            else if (keyA.time == keyB.time)
            {
                return 1;
            }
            else //keyA.time > keyB.time
            {
                return 2;
            }
        }
    }
}
