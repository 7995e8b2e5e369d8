/*
 * Base class for the sphere meshes. It keeps the vertex and face lists that subclasses fill in
 * CreateMesh, refines them by splitting triangles at shared midpoints, and copies them into a
 * Unity Mesh along with computed tangents. Initialize must run first, because it creates the
 * lists, the midpoint cache and the Mesh, and the constructor does not. Every geometry change ends
 * in UpdateMesh, which rebuilds the Mesh arrays from the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SphereMesh {

    #region Protected Variables
    /// <summary>
    /// Maps an edge, packed from its pair of vertex indices, to the index of its midpoint vertex.
    /// It lasts across subdivision passes, so later passes reuse earlier midpoints.
    /// </summary>
    protected Dictionary<long, int> MiddlePointIndexCache;
    protected List<Vertex> vertices;
    protected List<TriangleIndices> faces;
    protected SphereMeshTexturer texturer;

    protected int textureWidth;
    protected int textureHeight;

    protected Mesh mesh;
    #endregion

    public abstract void CreateMesh(int textureWidth, int textureHeight);

    protected SphereMesh() {

    }

    #region Properties
    public int VertexCount {
        // Reads the Unity mesh, so it reflects the last UpdateMesh rather than the current
        // vertices list.
        get { return mesh.vertices.Length; }
    }

    public List<Vertex> Vertices {
        get { return vertices; }
    }

    public List<TriangleIndices> Faces {
        get { return faces; }
    }

    public int TextureWidth {
        get { return textureWidth; }
    }

    public int TextureHeight {
        get { return textureHeight; }
    }

    public SphereMeshTexturer Texturer {
        get { return texturer; }
    }

    public Mesh Mesh {
        get { return mesh; }
    }
    #endregion

    public void Initialize() {
        vertices = new List<Vertex>();
        faces = new List<TriangleIndices>();
        MiddlePointIndexCache = new Dictionary<long, int>();

        mesh = new Mesh();
    }


    /// <summary>
    /// return index of point in the middle of p1 and p2
    /// </summary>
    public int GetMiddlePoint(int p1, int p2, ref List<Vertex> vertices, ref Dictionary<long, int> cache, float radius) {
        // first check if we have it already
        bool firstIsSmaller = p1 < p2;
        long smallerIndex = firstIsSmaller ? p1 : p2;
        long greaterIndex = firstIsSmaller ? p2 : p1;
        // The smaller index goes into the high 32 bits, so both directions of an edge share one
        // key; for example, 3 and 7 give (3 << 32) + 7.
        long key = (smallerIndex << 32) + greaterIndex;

        int ret;
        if (cache.TryGetValue(key, out ret)) {
            return ret;
        }

        // not in cache, calculate it
        Vector3 point1 = vertices[p1].Position;
        Vector3 point2 = vertices[p2].Position;


        Vector3 middle = new Vector3((point1.x + point2.x) * 0.5f,
                                    (point1.y + point2.y) * 0.5f,
                                    (point1.z + point2.z) * 0.5f);


        // add vertex makes sure point is on unit sphere
        int i = vertices.Count;

        // The new vertex is appended, so its index is the previous count. Its position is pushed
        // out to radius, and its UV is the average of the two endpoints' UVs.
        Vertex vertex = new Vertex(this, i);
        vertex.Position = middle.normalized * radius;
        vertex.UV = (vertices[p1].UV + vertices[p2].UV) / 2;
        vertex.Normal = vertex.Position.normalized;
        vertices.Add(vertex);

        cache.Add(key, i);

        return i;
    }

    /// <summary>
    /// Each pass replaces every triangle with two by splitting edge v2-v3 at its midpoint, which
    /// doubles the face count. The new faces keep the original winding order.
    /// </summary>
    public void Subdivide2(int subdivisions) {
        for (int i = 0; i < subdivisions; i++) {
            List<TriangleIndices> newFaces = new List<TriangleIndices>();

            foreach (TriangleIndices tri in faces) {
                float radius = 0.5f;

                // replace triangle by 2 triangles
                int a = GetMiddlePoint(tri.v2, tri.v3, ref vertices, ref MiddlePointIndexCache, radius);

                newFaces.Add(new TriangleIndices(this, a, tri.v3, tri.v1));
                newFaces.Add(new TriangleIndices(this, a, tri.v1, tri.v2));
            }

            faces = newFaces;
        }

        UpdateMesh();
    }

    /// <summary>
    /// Each pass splits every triangle into three corner triangles and one centre triangle,
    /// multiplying the face count by four. Shared edges get a single midpoint through the cache, so
    /// neighbouring triangles stay connected.
    /// </summary>
    public void Subdivide4(int subdivisions) {
        for (int i = 0; i < subdivisions; i++) {
            List<TriangleIndices> newFaces = new List<TriangleIndices>();

            foreach (TriangleIndices tri in faces) {
                float radius = 0.5f;

                // replace triangle by 4 triangles
                int a = GetMiddlePoint(tri.v1, tri.v2, ref vertices, ref MiddlePointIndexCache, radius);
                int b = GetMiddlePoint(tri.v2, tri.v3, ref vertices, ref MiddlePointIndexCache, radius);
                int c = GetMiddlePoint(tri.v3, tri.v1, ref vertices, ref MiddlePointIndexCache, radius);

                newFaces.Add(new TriangleIndices(this, tri.v1, a, c));
                newFaces.Add(new TriangleIndices(this, tri.v2, b, a));
                newFaces.Add(new TriangleIndices(this, tri.v3, c, b));
                newFaces.Add(new TriangleIndices(this, a, b, c));
            }

            faces = newFaces;
        }

        UpdateMesh();
    }

    /// <summary>
    /// For each triangle, solves the UV deltas against the edge vectors to find the directions in
    /// which u (sdir) and v (tdir) increase, then adds them to all three vertices. It reads the
    /// mesh arrays, so the mesh must already hold vertices, normals, UVs and triangles.
    /// </summary>
    public void CalculateTangents() {
        int[] triangles = mesh.triangles;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;

        int triangleCount = triangles.Length;
        int vertexCount = vertices.Length;

        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];

        Vector4[] tangents = new Vector4[vertexCount];

        for (long i = 0; i < triangleCount; i += 3) {
            long i1 = triangles[i + 0];
            long i2 = triangles[i + 1];
            long i3 = triangles[i + 2];

            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];

            Vector2 w1 = uv[i1];
            Vector2 w2 = uv[i2];
            Vector2 w3 = uv[i3];

            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;

            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            float div = s1 * t2 - s2 * t1;
            float r = 1.0f / div;

            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }

        for (long i = 0; i < vertexCount; i++) {
            Vector3 n = normals[i];
            Vector3 t = tan1[i];

            // Makes the accumulated u direction perpendicular to the normal and of unit length.
            Vector3.OrthoNormalize(ref n, ref t);
            tangents[i].x = t.x;
            tangents[i].y = t.y;
            tangents[i].z = t.z;

            // Stores handedness: -1 when the normal-tangent cross product points away from the
            // accumulated v direction, so shaders can rebuild the bitangent with the right sign.
            tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0.0f) ? -1.0f : 1.0f;
        }

        mesh.tangents = tangents;
    }


    public void UpdateMesh() {
        Vector3[] newVertices = new Vector3[vertices.Count];
        Vector3[] newNormals = new Vector3[vertices.Count];
        Vector2[] newUVs = new Vector2[vertices.Count];

        for (int i = 0; i < vertices.Count; i++) {
            if (vertices[i] == null) {
                Debug.Log("Broken Vertex: " + i);
            }
            newVertices[i] = vertices[i].Position;
            newNormals[i] = vertices[i].Normal;
            newUVs[i] = vertices[i].UV;
        }

        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count.
        mesh.vertices = newVertices;
        mesh.normals = newNormals;
        mesh.uv = newUVs;

        List<int> newTriangles = new List<int>();
        for (int i = 0; i < faces.Count; i++) {
            newTriangles.Add(faces[i].v1);
            newTriangles.Add(faces[i].v2);
            newTriangles.Add(faces[i].v3);

            if (faces[i].v1 >= vertices.Count) {
                Debug.Log("Tri Index Out Of Bounds: " + faces[i].v1);
            }
            if (faces[i].v2 >= vertices.Count) {
                Debug.Log("Tri Index Out Of Bounds: " + faces[i].v2);
            }
            if (faces[i].v3 >= vertices.Count) {
                Debug.Log("Tri Index Out Of Bounds: " + faces[i].v3);
            }
        }

        mesh.triangles = newTriangles.ToArray();

        // Must come after the triangle assignment, since it reads mesh.triangles.
        CalculateTangents();

        mesh.RecalculateBounds();
    }

    private void OnDestroy() {
        texturer.OnDestroy();
    }
}
