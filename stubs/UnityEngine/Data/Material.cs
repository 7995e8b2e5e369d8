// Stand-in for UnityEngine.Material (Unity engine): a shader and the values set on it by property name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private int m_renderQueue = -1;

        // Blank placeholder.
        protected Material() { }

        public Material(Shader shader) { this.shader = shader; }

        // Copies the shader, render queue and every property value.
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_renderQueue = source.m_renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public Shader shader { get; set; }

        // -1 means "the shader's own queue" (2000, geometry) as in the engine.
        public int renderQueue
        {
            get { return m_renderQueue < 0 ? 2000 : m_renderQueue; }
            set { m_renderQueue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }

        // True once a value of any kind was set under that name.
        public bool HasProperty(string name)
        {
            return colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || vectors.ContainsKey(name);
        }
    }
}
