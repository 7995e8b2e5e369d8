// Stand-in for UnityEngine.Camera and Screen (Unity engine): a plain perspective model (fieldOfView 60,
// aspect Screen.width/Screen.height, looking along the transform's forward); nothing is drawn.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public static class Screen
    {
        // Settable by the stand-in (the player or tests); a phone in portrait by default.
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 160f;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        private const float nearClipPlane = 0.3f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        private float aspect { get { return PixelWidth / PixelHeight; } }

        // The first enabled camera on an active object (the engine picks the one tagged MainCamera).
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        // A target texture sets the pixel size, as in the engine; else the screen does.
        private float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        private float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        private float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public void Render() { }

        public Ray ViewportPointToRay(Vector3 p)
        {
            float t = TanHalfFov;
            Vector3 local = new Vector3((2f * p.x - 1f) * t * aspect, (2f * p.y - 1f) * t, 1f);
            Quaternion rot = transform.rotation;
            Vector3 dir = (rot * local).normalized;
            return new Ray(transform.position + rot * (local * nearClipPlane), dir);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return ViewportPointToRay(new Vector3(p.x / PixelWidth, p.y / PixelHeight, p.z));
        }

        // z is the distance in front of the camera along its forward axis.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = TanHalfFov;
            float z = local.z;
            if (Math.Abs(z) < 1e-6f) z = z < 0f ? -1e-6f : 1e-6f;
            return new Vector3((local.x / (z * t * aspect) + 1f) * 0.5f, (local.y / (z * t) + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * PixelWidth, v.y * PixelHeight, v.z);
        }
    }
}
