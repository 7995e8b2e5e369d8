/*
 * Base for texturers that own a list of textures for a sphere mesh and map a texel of one of them
 * to a point on the sphere through GetCartesianCoordinate. It uploads textures to materials and
 * derives normal maps from a height map kept in the same list, reading only the red channel.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SphereMeshTexturer {

    protected SphereMesh sphere;
    protected List<Texture2D> textures;

    public abstract Vector3 GetCartesianCoordinate(int index, int x, int y);

    public SphereMeshTexturer(SphereMesh sphere) {
        this.sphere = sphere;
        textures = new List<Texture2D>();
    }

    public List<Texture2D> Textures {
        get { return textures; }
    }

    public SphereMesh Sphere {
        get { return sphere; }
    }

    public virtual void ApplyTexture(Material material, string shaderVariable, int index) {
        textures[index].Apply();

        material.SetTexture(shaderVariable, textures[index]);
    }

    public void ProcessHeightMapTangentSpace(int heightMapIndex, int normalMapIndex) {
        ProcessHeightMapTangentSpace(textures[heightMapIndex], textures[normalMapIndex]);
    }

    /// <summary>
    /// Builds a tangent-space normal map from the horizontal and vertical differences of
    /// neighbouring heights, centred at 0.5; for example, left 0.8 and right 0.2 give nX = 0.8. The
    /// normal map must be at least the height map's size.
    /// </summary>
    public void ProcessHeightMapTangentSpace(Texture2D heightMap, Texture2D normalMap) {
        // The height map is incredibly basic, so for right now much easier to just use the red channel since all
        // the color channels are equivalent with the exception of alpha
        
        for (int y = 0; y < heightMap.height; y++) {
            for (int x = 0; x < heightMap.width; x++) {
                // At the borders, x - 1 or y + 1 fall outside the texture, and GetPixel resolves
                // them according to the texture's wrap mode.
                float left = heightMap.GetPixel(x - 1, y).r;
                float right = heightMap.GetPixel(x + 1, y).r;
                float top = heightMap.GetPixel(x, y - 1).r;
                float bottom = heightMap.GetPixel(x, y + 1).r;

                // Convert everything from a -1 to 1 space
                float nX = (left - right + 1) * 0.5f;
                float nY = (top - bottom + 1) * 0.5f;

                normalMap.SetPixel(x, y, new Color(nX, nY,
                                                   // Z only affects how 'embossed' the entire image appears, so it is set to 1
                                                   1, 
                                                   nY));
            }
        }

        normalMap.Apply();
    }

    /// <summary>
    /// Sums the sphere directions of the four neighbouring texels, each weighted by its height,
    /// divides by four, and stores the raw vector in RGB without remapping it.
    /// </summary>
    public void ProcessHeightMapWorldSpace(int heightMapIndex, int normalMapIndex) {
        Texture2D heightMap = Textures[heightMapIndex];
        Texture2D normalMap = Textures[normalMapIndex];

        for (int y = 0; y < heightMap.height; y++) {
            for (int x = 0; x < heightMap.width; x++) {
                float left = heightMap.GetPixel(x - 1, y).r;
                float right = heightMap.GetPixel(x + 1, y).r;
                float top = heightMap.GetPixel(x, y + 1).r;
                float bottom = heightMap.GetPixel(x, y - 1).r;

                Vector3 leftVector = GetCartesianCoordinate(heightMapIndex, x - 1, y);
                Vector3 rightVector = GetCartesianCoordinate(heightMapIndex, x + 1, y);
                Vector3 topVector = GetCartesianCoordinate(heightMapIndex, x, y + 1);
                Vector3 bottomVector = GetCartesianCoordinate(heightMapIndex, x, y - 1);

                Vector3 normalVector = leftVector.normalized * left;
                normalVector += rightVector.normalized * right;
                normalVector += topVector.normalized * top;
                normalVector += bottomVector.normalized * bottom;

                normalVector /= 4;

                normalMap.SetPixel(x, y, new Color(normalVector.x, normalVector.y, normalVector.z));
            }
        }

        normalMap.Apply();
    }

    public void OnDestroy() {
        for (int i = 0; i < textures.Count; i++) {
            // Component.Destroy is Object.Destroy, so each texture object in the list is released.
            Component.Destroy(textures[i]);
        }
    }
}
