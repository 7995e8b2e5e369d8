// Stand-in for Vectrosity (line drawing library): VectorLine holds its data; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public enum EndCap { Front, Both, Mirror, Back, None }

    public class VectorLine
    {
        public List<Vector3> points3;
        public Color color;
        public float lineWidth = 1f;
        public LineType lineType = LineType.Continuous;
        public Material material;
        public string endCap;

        readonly RectTransform rect;
        public RectTransform rectTransform { get { return rect; } }

        VectorLine(Color color, Vector3[] points)
        {
            this.color = color;
            points3 = new List<Vector3>(points);
            // The line's own object, with the renderer its callers set up.
            var go = new GameObject("Line");
            go.AddComponent<MeshRenderer>();
            rect = go.AddComponent<RectTransform>();
        }

        // Nothing is drawn, so the camera is not kept.
        public static Camera SetCamera3D(Camera c) { return c; }

        public static VectorLine SetLine3D(Color color, params Vector3[] points)
        {
            return new VectorLine(color, points);
        }

        // Nothing is drawn, so end caps are not kept.
        public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures) { }

        public void Draw3D() { }

        // Keeps the given points as the line's points (no curve is computed).
        public void MakeSpline(Vector3[] splinePoints)
        {
            points3 = new List<Vector3>(splinePoints);
        }

        // Destroys the line's object and clears the caller's reference.
        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            if (line.rect != null) Object.Destroy(line.rect.gameObject);
            line = null;
        }
    }
}
