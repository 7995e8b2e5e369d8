// Stand-in for UnityEngine.TextMesh, TextAlignment and TextAnchor (Unity engine): 3D text held as data; nothing is drawn.
namespace UnityEngine
{
    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
    }
}
