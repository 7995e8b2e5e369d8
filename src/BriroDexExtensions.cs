using System.Collections.Generic;
using UnityEngine;

/*
 * Extension methods used all over the game: random picks, colour tweaks, number remapping, JSON
 * save helpers, coordinate conversions and hierarchy helpers. LorriRioUtils hands its layer and
 * colour helpers on to the ones here.
 */

public static class BriroDexExtensions
{
    #region Random
    /// <summary>
    /// A random element. With seed -1 it comes from Unity's global sequence (so a preceding
    /// Random.InitState makes it repeat); any other seed gives the same pick for the same seed
    /// without touching the global sequence.
    /// </summary>
    public static T Random<T>(this T[] array, int seed = -1)
    {
        return array[RandomIndex(array.Length, seed)];
    }

    public static T Random<T>(this List<T> list, int seed = -1)
    {
        return list[RandomIndex(list.Count, seed)];
    }

    private static int RandomIndex(int count, int seed)
    {
        if (seed == -1)
        {
            return UnityEngine.Random.Range(0, count);
        }
        return new System.Random(seed).Next(count);
    }

    /// <summary>
    /// Each component drawn separately between min and max.
    /// </summary>
    public static Vector3 RandomVector3(float min, float max)
    {
        return new Vector3(UnityEngine.Random.Range(min, max), UnityEngine.Random.Range(min, max), UnityEngine.Random.Range(min, max));
    }
    #endregion

    #region Color
    public static Color SetR(this Color color, float r)
    {
        return new Color(r, color.g, color.b, color.a);
    }

    public static Color SetG(this Color color, float g)
    {
        return new Color(color.r, g, color.b, color.a);
    }

    public static Color SetB(this Color color, float b)
    {
        return new Color(color.r, color.g, b, color.a);
    }

    public static Color SetA(this Color color, float a)
    {
        return new Color(color.r, color.g, color.b, a);
    }

    /// <summary>
    /// Moves the colour toward white by amount (0 keeps it, 1 gives white); alpha is kept.
    /// </summary>
    public static Color Brighten(this Color color, float amount)
    {
        return Color.Lerp(color, Color.white, amount).SetA(color.a);
    }

    /// <summary>
    /// Moves the colour toward black by amount (0 keeps it, 1 gives black); alpha is kept.
    /// </summary>
    public static Color Darken(this Color color, float amount)
    {
        return Color.Lerp(color, new Color(0f, 0f, 0f), amount).SetA(color.a);
    }
    #endregion

    /// <summary>
    /// Maps value from the range from1..to1 onto from2..to2, without clamping.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    #region JSON
    public static JSONObject ToJSON(this Vector3 vector)
    {
        JSONObject json = new JSONObject();
        json.AddField("x", vector.x);
        json.AddField("y", vector.y);
        json.AddField("z", vector.z);
        return json;
    }

    public static JSONObject ToJSON(this Color color)
    {
        JSONObject json = new JSONObject();
        json.AddField("r", color.r);
        json.AddField("g", color.g);
        json.AddField("b", color.b);
        json.AddField("a", color.a);
        return json;
    }

    public static Vector3 JSONToVector3(this JSONObject json)
    {
        return new Vector3(json.GetField("x").f, json.GetField("y").f, json.GetField("z").f);
    }

    public static Color JSONToColor(this JSONObject json)
    {
        return new Color(json.GetField("r").f, json.GetField("g").f, json.GetField("b").f, json.GetField("a").f);
    }
    #endregion

    #region Coordinates
    public static Vector2 ToVector2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    /// <summary>
    /// Returns (longitude 0..360, latitude -90..90, radius), angles in degrees, with y as the
    /// polar axis.
    /// </summary>
    public static Vector3 CartesianToSphericalCoords(this Vector3 cartesian)
    {
        float radius = cartesian.magnitude;
        if (radius == 0f)
        {
            return Vector3.zero;
        }
        float longitude = (float)System.Math.Atan2(cartesian.z, cartesian.x) * Mathf.Rad2Deg;
        if (longitude < 0f)
        {
            longitude += 360f;
        }
        float latitude = (float)System.Math.Asin(Mathf.Clamp(cartesian.y / radius, -1f, 1f)) * Mathf.Rad2Deg;
        return new Vector3(longitude, latitude, radius);
    }

    /// <summary>
    /// The inverse of CartesianToSphericalCoords: takes (longitude, latitude, radius), angles in
    /// degrees.
    /// </summary>
    public static Vector3 SphericalToCartesianCoords(this Vector3 spherical)
    {
        float longitude = spherical.x * Mathf.Deg2Rad;
        float latitude = spherical.y * Mathf.Deg2Rad;
        float radius = spherical.z;
        return new Vector3(radius * Mathf.Cos(latitude) * Mathf.Cos(longitude), radius * Mathf.Sin(latitude), radius * Mathf.Cos(latitude) * Mathf.Sin(longitude));
    }
    #endregion

    #region Hierarchy
    public static void DestroyAllChildren(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The T components on the object and all its descendants, inactive ones included.
    /// </summary>
    public static List<T> GetComponentsInAllChildren<T>(this GameObject gameObject)
    {
        return new List<T>(gameObject.GetComponentsInChildren<T>(true));
    }

    public static void SetLayerRecursively(this GameObject gameObject, string layerName)
    {
        gameObject.SetLayerRecursively(LayerMask.NameToLayer(layerName));
    }

    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }
    #endregion

    /// <summary>
    /// Restarts the system and runs it one second ahead at once, so the effect shows fully formed
    /// instead of growing from nothing, then lets it play on.
    /// </summary>
    public static void Resimulate(this ParticleSystem particleSystem)
    {
        particleSystem.Simulate(1f, true, true);
        particleSystem.Play();
    }
}
