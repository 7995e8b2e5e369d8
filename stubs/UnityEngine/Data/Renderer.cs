// Stand-in for UnityEngine.Renderer, MeshRenderer and TrailRenderer (Unity engine): materials and settings held as data; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Replaced, never changed in place, so a copied reference is never altered behind its owner.
        private Material[] mats = new Material[0];
        // Whether mats are this renderer's own copies (the engine copies shared materials on first access to material(s)).
        private bool ownsMaterials;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { SetFirst(value); ownsMaterials = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); ownsMaterials = false; }
        }

        // This renderer's own copy of the first material (a new one when there is none).
        public Material material
        {
            get
            {
                if (mats.Length == 0)
                {
                    mats = new Material[] { new Material((Shader)null) };
                    ownsMaterials = true;
                }
                MakeOwn();
                return mats[0];
            }
            set { MakeOwn(); SetFirst(value); }
        }

        // A new array of this renderer's own copies; assign it back to change which materials are used.
        public Material[] materials
        {
            get { MakeOwn(); return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); ownsMaterials = true; }
        }

        private void SetFirst(Material m)
        {
            Material[] n = mats.Length == 0 ? new Material[1] : (Material[])mats.Clone();
            n[0] = m;
            mats = n;
        }

        private void MakeOwn()
        {
            if (ownsMaterials) return;
            Material[] n = new Material[mats.Length];
            for (int i = 0; i < n.Length; i++)
            {
                if (ReferenceEquals(mats[i], null)) continue;
                n[i] = new Material(mats[i]);
                n[i].name = mats[i].name + " (Instance)";
            }
            mats = n;
            ownsMaterials = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        // Number of points in the trail; the stand-in draws none, so it is 0 and Clear keeps it so.
        public int positionCount { get; private set; }

        public void Clear() { positionCount = 0; }
    }
}
