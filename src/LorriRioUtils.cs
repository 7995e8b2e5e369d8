/*
 * Turns the reported screen density into a pixel factor, passes layer changes and colour
 * brightening or darkening on to extension methods, and converts colours between RGB and hue,
 * saturation and value. None of the helpers keep state, so they can be called in any order.
 */
using UnityEngine;

/*
 * Small helpers for screen density, layers and colours. The layer and colour helpers hand on to
 * the extension methods in BriroDexExtensions.
 */

public static class LorriRioUtils
{
    /// <summary>
    /// Factor from density-independent pixels (160 dpi) to screen pixels; 1 when the screen
    /// reports no density.
    /// </summary>
    public static float ScreenDensityMultiplier()
    {
        // Screen.dpi is 0 when the device does not report a density, which is why 1 is the
        // fallback. A 320 dpi screen gives 2.
        return Screen.dpi > 0f ? Screen.dpi / 160f : 1f;
    }

    public static void SetLayerRecursively(GameObject gameObject, string layerName)
    {
        gameObject.SetLayerRecursively(layerName);
    }

    public static void SetLayerRecursively(GameObject gameObject, int layer)
    {
        gameObject.SetLayerRecursively(layer);
    }

    /// <summary>
    /// This nested class is named Color, so it hides UnityEngine.Color inside LorriRioUtils. That
    /// is why every signature here spells out UnityEngine.Color.
    /// </summary>
    public static class Color
    {
        public static UnityEngine.Color Brighten(UnityEngine.Color color, float amount)
        {
            return color.Brighten(amount);
        }

        public static UnityEngine.Color Darken(UnityEngine.Color color, float amount)
        {
            return color.Darken(amount);
        }

        /// <summary>
        /// Hue, saturation and value all in 0..1.
        /// </summary>
        public static UnityEngine.Color ColorFromHSV(float hue, float saturation, float value)
        {
            // Keeping only the fractional part wraps any hue into 0..1 before it is scaled to
            // 0..6. For example, 1.25 acts as 0.25 and -0.25 acts as 0.75.
            float h = (hue - (float)System.Math.Floor(hue)) * 6f;
            // The modulo covers the case where rounding makes h exactly 6. A hue of -1e-9 becomes
            // 1f after the subtraction, and sector 6 becomes 0, which is red again.
            int sector = (int)h % 6;
            float f = h - (int)h;
            float p = value * (1f - saturation);
            float q = value * (1f - saturation * f);
            float t = value * (1f - saturation * (1f - f));
            // Worked example: hue 0.5, saturation 1 and value 1 give h 3, sector 3 and f 0. That
            // makes p 0 and q 1, so the result is (0, 1, 1).
            switch (sector)
            {
                case 0: return new UnityEngine.Color(value, t, p);
                case 1: return new UnityEngine.Color(q, value, p);
                case 2: return new UnityEngine.Color(p, value, t);
                case 3: return new UnityEngine.Color(p, q, value);
                case 4: return new UnityEngine.Color(t, p, value);
                default: return new UnityEngine.Color(value, p, q);
            }
        }

        /// <summary>
        /// Hue in 0..1 (0 for greys).
        /// </summary>
        public static float GetHueFromColor(UnityEngine.Color color)
        {
            float max = System.Math.Max(color.r, System.Math.Max(color.g, color.b));
            float delta = max - System.Math.Min(color.r, System.Math.Min(color.g, color.b));
            if (delta <= 0f)
            {
                return 0f;
            }
            float hue;
            if (max == color.r)
            {
                hue = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                hue = (color.b - color.r) / delta + 2f;
            }
            else
            {
                hue = (color.r - color.g) / delta + 4f;
            }
            hue /= 6f;
            // Red-led colours with more blue than green come out negative and are wrapped. For (1,
            // 0, 0.5), -0.5 / 6 is about -0.083, and adding 1 gives 0.917.
            return hue < 0f ? hue + 1f : hue;
        }

        /// <summary>
        /// Saturation in 0..1 (0 for black and greys).
        /// </summary>
        public static float GetSaturationFromColor(UnityEngine.Color color)
        {
            float max = System.Math.Max(color.r, System.Math.Max(color.g, color.b));
            float min = System.Math.Min(color.r, System.Math.Min(color.g, color.b));
            // Black has max 0, so the method returns 0 instead of dividing by zero.
            return max <= 0f ? 0f : (max - min) / max;
        }
    }
}
