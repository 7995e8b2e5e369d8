// Stand-in for UnityEngine.Sprite (Unity engine): a rectangle of a texture; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        // Blank placeholder.
        protected Sprite() { }

        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }

        // pivot is relative to the rect (0..1), stored in pixels as the engine reports it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return s;
        }
    }
}
