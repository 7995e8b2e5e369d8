/*
 * Builds a latitude-longitude sphere of radius 0.5 into the base class's vertex and face lists,
 * then pushes them to the Unity mesh through UpdateMesh. The base lists must already exist from
 * Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleSphere : SphereMesh {

    public SimpleSphere() {
    }

    public override void CreateMesh(int textureWidth, int textureHeight) {
        this.textureWidth = textureWidth;
        this.textureHeight = textureHeight;
        texturer = new SimpleSphereTexturer(this);

        float radius = 0.5f;

        // longitude |||
        int nbLong = 36;
        // latitude ---
        int nbLat = 24;

        #region Vertices
        // Holds one vertex per pole plus 24 rings of 37 vertices: (36 + 1) * 24 + 2 = 890. Each
        // ring repeats its first position as a last vertex with u = 1, so the texture seam gets
        // separate UVs.
        Vertex[] vertices = new Vertex[(nbLong + 1) * nbLat + 2];
        Vertex vertex = new Vertex(this, 0);
        vertex.Position = Vector3.up * radius;
        vertex.Normal = vertex.Position.normalized;
        vertex.UV = Vector2.up;
        vertices[0] = vertex;

        for (int lat = 0; lat < nbLat; lat++) {
            // The ring angle from the north pole uses nbLat + 1 steps, so the rings sit strictly
            // between the poles: lat 0 at π/25 and lat 23 at 24π/25.
            float a1 = Mathf.PI * (float)(lat + 1) / (nbLat + 1);
            float sin1 = Mathf.Sin(a1);
            float cos1 = Mathf.Cos(a1);

            for (int lon = 0; lon <= nbLong; lon++) {
                int vertexIndex = lon + lat * (nbLong + 1) + 1;
                float a2 = Mathf.PI * 2 * (lon == nbLong ? 0 : lon) / nbLong;
                float sin2 = Mathf.Sin(a2);
                float cos2 = Mathf.Cos(a2);
                vertex = new Vertex(this, vertexIndex);
                vertex.Position = new Vector3(sin1 * cos2, cos1, sin2 * sin1) * radius;
                vertex.Normal = vertex.Position.normalized;
                vertex.UV = new Vector2((float)lon / nbLong, 1f - (float)(lat + 1) / (nbLat + 1));
                vertices[vertexIndex] = vertex;
            }
        }

        vertex = new Vertex(this, vertices.Length - 1);
        vertex.Position = Vector3.down * radius;
        vertex.Normal = vertex.Position.normalized;
        vertex.UV = Vector2.zero;
        vertices[vertices.Length - 1] = vertex;

        this.vertices = new List<Vertex>(vertices);
        #endregion

        #region Triangles
        // Top Cap
        for (int i = 0; i < nbLong; i++) {
            // Fans out from the north pole at index 0 to consecutive vertices of the first ring.
            faces.Add(new TriangleIndices(this, i + 2, i + 1, 0));
        }

        // middle
        for (int lat = 0; lat < nbLat - 1; lat++) {
            // Joins ring lat to ring lat + 1 with two triangles per segment, giving 23 * 36 * 2 =
            // 1656 triangles.
            for (int lon = 0; lon < nbLong; lon++) {
                int current = lon + lat * (nbLong + 1) + 1;
                int next = current + nbLong + 1;

                faces.Add(new TriangleIndices(this, current + 1, next + 1, current));
                faces.Add(new TriangleIndices(this, next, current, next + 1));
            }
        }


        // Bottom Cap
        for (int i = 0; i < nbLong; i++) {
            // Here vertices is the local array, so vertices.Length - 1 is the south pole at 889.
            // For i = 0 the triangle is (889, 887, 888), and the loop fans over the last ring,
            // indices 852 to 888.
            faces.Add(new TriangleIndices(this, vertices.Length - 1, vertices.Length - (i + 2) - 1, vertices.Length - (i + 1) - 1));
        }
        #endregion

        UpdateMesh();
    }


}
