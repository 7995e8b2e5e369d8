// Stand-in for UnityEngine.Mesh and MeshFilter (Unity engine): a mesh holds its arrays; nothing is drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector4[] m_tangents = new Vector4[0];
        private Vector2[] m_uv = new Vector2[0];
        private int[] m_triangles = new int[0];

        public Mesh() { }

        // As in the engine, the getters and setters copy the arrays.
        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])m_tangents.Clone(); } set { m_tangents = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = Copy(value); } }
        public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = Copy(value); } }
        public int vertexCount { get { return m_vertices.Length; } }

        private static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        // Bounds are not kept by the stand-in.
        public void RecalculateBounds() { }

        // Vertex normals as the normalized sum of the adjacent triangles' face normals.
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
                Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_normals = n;
        }

        public void Clear()
        {
            m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_tangents = new Vector4[0];
            m_uv = new Vector2[0]; m_triangles = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
