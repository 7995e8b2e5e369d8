// Stand-in for UnityEngine.Texture, TextureFormat, TextureWrapMode and FilterMode (Unity engine): size and sampling settings.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public class Texture : Object
    {
        protected int m_width;
        protected int m_height;

        protected Texture() { }

        public virtual int width { get { return m_width; } }
        public virtual int height { get { return m_height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }
}
