// Stand-in for UnityEngine.RenderTexture (Unity engine): a render target's size; nothing renders into it.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        // Blank placeholder.
        protected RenderTexture() : this(1, 1, 0) { }

        public RenderTexture(int width, int height, int depth)
        {
            m_width = width;
            m_height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }

        // Stand-in helper, not engine API: the picture as width*height colours, row 0 at the bottom.
        // Null (the default) means nothing was drawn; Texture2D.ReadPixels copies from it when set.
        public Color[] pixels;
    }
}
