/*
 * Represents one face of a cube-mapped sphere. It knows the faces next to it, where its square
 * sits in the shared padded atlas that the CubeSphereTexturer owns, and how a texel on the face
 * maps to a point on the unit sphere. Per-face textures live in Textures, and ApplyTexture copies
 * them into the atlas; the texturer calls it for every side before it fills the padding.
 * Coordinate queries go from texel indices to face parameters u and v, then to a cube point, then
 * to a sphere point, and can end in spherical coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubeSphereSideTexture {

    private CubeSphereTexturer texturer;
    private int sideIndex;
    /// <summary>
    /// Holds the side index beside each edge, indexed by the integer value of Direction. The slot
    /// order is therefore North, South, East, West, whatever order the constructor assigns them in.
    /// </summary>
    private int[] neighbours;
    private int size;

    /// <summary>
    /// Starts empty. Callers must add entries through Textures before ApplyTexture reads
    /// textures[index].
    /// </summary>
    private List<Texture2D> textures;
    private Texture2D heightMap;

    public CubeSphereSideTexture(CubeSphereTexturer texturer, int sideIndex, int size) {
        this.texturer = texturer;
        this.size = size;
        this.sideIndex = sideIndex;

        neighbours = new int[4];

        // Fixed adjacency table; for example, side 0 has side 5 to the north and side 1 to the
        // west. An index outside 0 to 5 leaves every slot at 0.
        switch (sideIndex) {
            case 0:
                neighbours[(int)Direction.North] = 5;
                neighbours[(int)Direction.East] = 3;
                neighbours[(int)Direction.South] = 2;
                neighbours[(int)Direction.West] = 1;
                break;
            case 1:
                neighbours[(int)Direction.North] = 0;
                neighbours[(int)Direction.East] = 2;
                neighbours[(int)Direction.South] = 4;
                neighbours[(int)Direction.West] = 5;
                break;
            case 2:
                neighbours[(int)Direction.North] = 0;
                neighbours[(int)Direction.East] = 3;
                neighbours[(int)Direction.South] = 4;
                neighbours[(int)Direction.West] = 1;
                break;
            case 3:
                neighbours[(int)Direction.North] = 0;
                neighbours[(int)Direction.East] = 5;
                neighbours[(int)Direction.South] = 4;
                neighbours[(int)Direction.West] = 2;
                break;
            case 4:
                neighbours[(int)Direction.North] = 2;
                neighbours[(int)Direction.East] = 3;
                neighbours[(int)Direction.South] = 5;
                neighbours[(int)Direction.West] = 1;
                break;
            case 5:
                neighbours[(int)Direction.North] = 4;
                neighbours[(int)Direction.East] = 3;
                neighbours[(int)Direction.South] = 0;
                neighbours[(int)Direction.West] = 1;
                break;

        }

        textures = new List<Texture2D>();
    }

    public List<Texture2D> Textures {
        get { return textures; }
    }

    public void ApplyTexture(Texture2D texture, int index) {
        ApplyTexture(texture, index, true, true, true, true);
    }

    /// <summary>
    /// Copies this face's texture at index into this face's region of the atlas passed as texture.
    /// A channel whose flag is true takes the face texture's value, and a channel whose flag is
    /// false keeps the atlas's existing value.
    /// </summary>
    public void ApplyTexture(Texture2D texture, int index, bool applyRed, bool applyGreen, bool applyBlue, bool applyAlpha) {
        int srcX = 0;
        int srcY = 0;

        // Atlas regions form a grid of three columns and two rows. Each cell is size + 2 * Padding
        // wide, so a Padding border surrounds every face. Sides 0 to 2 sit in the row at y = size
        // + 3 * Padding and sides 3 to 5 in the row at y = Padding. For example, with size 64 and
        // Padding 2, side 1 starts at (70, 70) and side 5 at (138, 2).
        switch (sideIndex) {
            case 0:
                srcX = texturer.Padding;
                srcY = size + 3 * texturer.Padding;
                break;
            case 1:
                srcX = size + 3 * texturer.Padding;
                srcY = size + 3 * texturer.Padding;
                break;
            case 2:
                srcX = 2 * size + 5 * texturer.Padding;
                srcY = size + 3 * texturer.Padding;
                break;
            case 3:
                srcX = texturer.Padding;
                srcY = texturer.Padding;
                break;
            case 4:
                srcX = size + 3 * texturer.Padding;
                srcY = texturer.Padding;
                break;
            case 5:
                srcX = 2 * size + 5 * texturer.Padding;
                srcY = texturer.Padding;
                break;
        }


        for (int y = 0; y < size; y++) {
            for (int x = 0; x < size; x++) {
                Color sample = texture.GetPixel(srcX + x, srcY + y);

                // Starts from the face texture's texel, then overwrites the unselected channels
                // with the atlas's current values so they are unchanged when written back.
                Color originalSample = textures[index].GetPixel(x, y);

                if (!applyRed) {
                    originalSample = originalSample.SetR(sample.r);
                }

                if (!applyGreen) {
                    originalSample = originalSample.SetG(sample.g);
                }

                if (!applyBlue) {
                    originalSample = originalSample.SetB(sample.b);
                }

                if (!applyAlpha) {
                    originalSample = originalSample.SetA(sample.a);
                }

                texture.SetPixel(srcX + x, srcY + y, originalSample);
            }
        }

        texture.Apply();
    }

    /// <summary>
    /// Turns texel indices into face parameters by dividing by size, so x = size - 1 gives u just
    /// below 1, while the integer GetCartesianCoordinate overload divides by size - 1.
    /// </summary>
    public Vector2 GetPolarCoordinate(int x, int y) {
        return GetPolarCoordinate((float)x / size, (float)y / size);
    }

    public Vector2 GetPolarCoordinate(float u, float v) {
        return GetPolarCoordinate(GetCartesianCoordinate(u, v));
    }

    public Vector2 GetPolarCoordinate(Vector3 cartesianCoord) {
        // The spherical conversion is done by the Vector3 extension method, and ToVector2 reduces
        // the result to a Vector2.
        return cartesianCoord.CartesianToSphericalCoords().ToVector2();
    }


    public Vector3 GetCartesianCoordinate(int x, int y) {
        // Dividing by size - 1 maps the first and last texel exactly to 0 and 1, the face's edges;
        // for example, size 64 and x = 63 give u = 1.
        return GetCartesianCoordinate(x / (size - 1f), y / (size - 1f));
    }


    // Converts a point on a box to a point on a sphere
    // x = x * sqrt(1 - y^2 / 2 - z^2 / 2 + y^2 * z^2 / 3)
    // y = y * sqrt(1 - z^2 / 2 - x^2 / 2 + z^2 * x^2 / 3)
    // z = z * sqrt(1 - x^2 / 2 - y^2 / 2 + x^2 * y^2 / 3)

    // Since this is using a cube, it needs to also take into account which side
    // it is currently working on
    public Vector3 GetCartesianCoordinate(float u, float v) {
        // Corners of a cube that spans -1 to 1 on each axis; each side picks two opposite corners
        // of one face.
        Vector3[] cubePoints = new Vector3[] {
            new Vector3(-1f, -1f, -1f),
            new Vector3(-1f, 1f, -1f),
            new Vector3(1f, 1f, -1f),
            new Vector3(1f, -1f, -1f),
            new Vector3(1f, -1f, 1f),
            new Vector3(-1f, -1f, 1f),
            new Vector3(-1f, 1f, 1f),
            new Vector3(1f, 1f, 1f)
        };

        Vector3[] p = null;
        Vector3 cartesianCoord = Vector3.zero;

        // Each case holds one axis at its face's constant value and interpolates the other two
        // from p[0] at 0 to p[1] at 1. For example, side 0 fixes z = 1 and runs x from 1 to -1
        // with u and y from -1 to 1 with v, while side 4 fixes z = -1.
        switch (sideIndex) {
            case 0: // Top
                p = new Vector3[2] { cubePoints[4], cubePoints[6] };
                cartesianCoord = new Vector3(p[0].x + (p[1].x - p[0].x) * u,
                                             p[0].y + (p[1].y - p[0].y) * v,
                                             p[0].z);
                break;
            case 1: // Left
                p = new Vector3[2] { cubePoints[0], cubePoints[6] };
                cartesianCoord = new Vector3(p[0].x,
                                             p[0].y + (p[1].y - p[0].y) * u,
                                             p[0].z + (p[1].z - p[0].z) * v);
                break;
            case 2: // Bottom
                p = new Vector3[2] { cubePoints[3], cubePoints[5] };
                cartesianCoord = new Vector3(p[0].x + (p[1].x - p[0].x) * u,
                                             p[0].y,
                                             p[0].z + (p[1].z - p[0].z) * v);
                break;
            case 3: // Right
                p = new Vector3[2] { cubePoints[2], cubePoints[4] };
                cartesianCoord = new Vector3(p[0].x,
                                             p[0].y + (p[1].y - p[0].y) * u,
                                             p[0].z + (p[1].z - p[0].z) * v);
                break;
            case 4: // Front
                p = new Vector3[2] { cubePoints[2], cubePoints[0] };
                cartesianCoord = new Vector3(p[0].x + (p[1].x - p[0].x) * u,
                                             p[0].y + (p[1].y - p[0].y) * v,
                                             p[0].z);
                break;
            case 5: // Back
                p = new Vector3[2] { cubePoints[7], cubePoints[1] };
                cartesianCoord = new Vector3(p[0].x + (p[1].x - p[0].x) * u,
                                             p[0].y,
                                             p[0].z + (p[1].z - p[0].z) * v);
                break;
        }

        // These squares feed the cube-to-sphere formula above. A face centre such as (0, 0, 1)
        // comes through unchanged, and for the corner (1, -1, 1) each factor is sqrt(1/3), which
        // gives about (0.577, -0.577, 0.577).
        float x2 = Mathf.Pow(cartesianCoord.x, 2);
        float y2 = Mathf.Pow(cartesianCoord.y, 2);
        float z2 = Mathf.Pow(cartesianCoord.z, 2);

        float tempX = cartesianCoord.x * Mathf.Sqrt(1f - y2 / 2 - z2 / 2 + y2 * z2 / 3);
        float tempY = cartesianCoord.y * Mathf.Sqrt(1f - z2 / 2 - x2 / 2 + z2 * x2 / 3);
        float tempZ = cartesianCoord.z * Mathf.Sqrt(1f - x2 / 2 - y2 / 2 + x2 * y2 / 3);

        Vector3 newCartesianCoord = new Vector3(tempX, tempY, tempZ);

        return newCartesianCoord.normalized;
    }

    /// <summary>
    /// Looks up the adjacent side in the texturer's Sides array, so it only works once the texturer
    /// has created all six sides. A Direction outside the four cases returns null.
    /// </summary>
    public CubeSphereSideTexture GetSide(Direction direction) {
        switch (direction) {
            case Direction.North:
                return texturer.Sides[neighbours[(int)Direction.North]];
            case Direction.East:
                return texturer.Sides[neighbours[(int)Direction.East]];
            case Direction.South:
                return texturer.Sides[neighbours[(int)Direction.South]];
            case Direction.West:
                return texturer.Sides[neighbours[(int)Direction.West]];
        }

        return null;
    }

    /// <summary>
    /// The values are slots of neighbours and must stay within 0 to 3.
    /// </summary>
    public enum Direction {
        North = 0,
        South = 1,
        East = 2,
        West = 3
    }
}
