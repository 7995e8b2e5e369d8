// Stand-in for UnityEngine.UI.ScrollRect and Scrollbar (Unity UI): hold their values; velocity moves normalizedPosition with inertia each LateUpdate, and onValueChanged fires when the position changes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        // Fraction of the velocity left after one second, as the engine's default.
        private const float DecelerationRate = 0.135f;

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private Vector2 m_NormalizedPosition;
        private Vector2 m_PrevPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        /// <summary>
        /// Only stored: setting it moves no content. Unity derives it from where the content sits
        /// in the viewport, and setting it moves the content.
        /// </summary>
        public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }

        protected virtual void LateUpdate()
        {
            float dt = Time.unscaledDeltaTime;
            if ((m_Velocity.x != 0f || m_Velocity.y != 0f) && dt > 0f)
            {
                // Content moving by +velocity shows an earlier part of it: the normalized position goes down.
                float decay = (float)Math.Pow(DecelerationRate, dt);
                float vx = Decelerate(m_Velocity.x, decay);
                float vy = Decelerate(m_Velocity.y, decay);
                m_Velocity = new Vector2(vx, vy);
                Vector2 hidden = HiddenSize();
                float nx = m_NormalizedPosition.x, ny = m_NormalizedPosition.y;
                // Clamped to 0..1 at once. Unity's default elastic movement lets the content
                // overshoot its bounds and spring back.
                if (hidden.x > 0f) nx = Clamp01(nx - vx * dt / hidden.x);
                if (hidden.y > 0f) ny = Clamp01(ny - vy * dt / hidden.y);
                m_NormalizedPosition = new Vector2(nx, ny);
            }
            if (m_NormalizedPosition.x != m_PrevPosition.x || m_NormalizedPosition.y != m_PrevPosition.y)
            {
                m_PrevPosition = m_NormalizedPosition;
                onValueChanged.Invoke(m_NormalizedPosition);
            }
        }

        private static float Decelerate(float v, float decay)
        {
            v *= decay;
            return Math.Abs(v) < 1f ? 0f : v;
        }

        private static float Clamp01(float v) { return v < 0f ? 0f : (v > 1f ? 1f : v); }

        // How much of the content lies outside the viewport, per axis.
        private Vector2 HiddenSize()
        {
            if (m_Content == null) return new Vector2(0f, 0f);
            RectTransform view = m_Viewport != null ? m_Viewport : GetComponent<RectTransform>();
            Rect c = m_Content.rect;
            float vw = 0f, vh = 0f;
            if (view != null) { Rect v = view.rect; vw = v.width; vh = v.height; }
            return new Vector2(c.width - vw, c.height - vh);
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Size = 0.2f;

        public float size { get { return m_Size; } set { m_Size = value < 0f ? 0f : (value > 1f ? 1f : value); } }
    }
}
