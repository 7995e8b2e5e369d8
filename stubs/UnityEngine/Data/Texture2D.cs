// Stand-in for UnityEngine.Texture2D (Unity engine): holds real pixels in memory (row 0 at the bottom);
// PNG encoding and decoding hand on to StbImageWriteSharp and StbImageSharp. Nothing is uploaded or drawn.
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] pixels;
        private TextureFormat m_format;

        // Blank 1x1 placeholder (what the scene builder creates for missing art).
        protected Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_format = format;
            Resize(width, height);
        }

        public TextureFormat format { get { return m_format; } }

        private void Resize(int w, int h)
        {
            m_width = w;
            m_height = h;
            pixels = new Color[w * h];
            Color blank = Store(Color.clear);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = blank;
        }

        // The formats used are 8 bits a channel; RGB24 has no alpha.
        private Color Store(Color c)
        {
            Color q = (Color32)c;
            if (m_format == TextureFormat.RGB24) q.a = 1f;
            if (m_format == TextureFormat.Alpha8) q = new Color(1f, 1f, 1f, q.a);
            return q;
        }

        private int Coord(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
            int m = v % size;
            return m < 0 ? m + size : m;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_width == 0 || m_height == 0) return Color.clear;
            return pixels[Coord(y, m_height) * m_width + Coord(x, m_width)];
        }

        // Writes outside the texture are ignored.
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            pixels[y * m_width + x] = Store(color);
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = Store(colors[i]);
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        // Copies a block of RenderTexture.active's pixels (when it holds any) to (destX, destY);
        // the screen is blank here, so with nothing to read the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            if (ReferenceEquals(rt, null) || rt.pixels == null) return;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int px = sx + x, py = sy + y;
                    if (px < 0 || py < 0 || px >= rt.width || py >= rt.height) continue;
                    SetPixel(destX + x, destY + y, rt.pixels[py * rt.width + px]);
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[m_width * m_height * 4];
            for (int y = 0; y < m_height; y++)
            {
                int row = (m_height - 1 - y) * m_width * 4; // PNG rows run top to bottom
                for (int x = 0; x < m_width; x++)
                {
                    Color32 c = pixels[y * m_width + x];
                    int i = row + x * 4;
                    data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b; data[i + 3] = c.a;
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, m_width, m_height,
                    StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        // Replaces size and pixels with the decoded image; false (texture unchanged) when it can't be read.
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (image == null) return false;
            m_format = TextureFormat.RGBA32;
            Resize(image.Width, image.Height);
            for (int y = 0; y < m_height; y++)
            {
                int row = (m_height - 1 - y) * m_width * 4;
                for (int x = 0; x < m_width; x++)
                {
                    int i = row + x * 4;
                    pixels[y * m_width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }
    }
}
