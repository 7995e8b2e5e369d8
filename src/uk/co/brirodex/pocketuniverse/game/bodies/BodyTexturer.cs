/*
 * Stores the textures made for one body, binds them to material slots and destroys the ones it
 * owns when the component is destroyed. It also converts a pixel position into a point on the
 * sphere, using the chosen mapping. Initialize must be called first, because it sets the mapping
 * and creates the empty list that the other methods index.
 */
namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class BodyTexturer : MonoBehaviour
    {

        public enum CoordinateMapping
        {
            CubeSphereMapped,
            SimpleSphereMapped
        }

        protected List<Texture2D> textures;
        protected CoordinateMapping mappingType;

        public List<Texture2D> Textures
        {
            get { return textures; }
        }

        public void Initialize(CoordinateMapping mappingType)
        {
            this.mappingType = mappingType;
            this.textures = new List<Texture2D>();
        }

        public void ApplyTexture(Material material, String shaderVariable, int index)
        {
            try
            {
                // An exception from Apply is swallowed and the texture is still assigned to the
                // material below.
                textures[index].Apply();
            }
            catch
            {
                //Don't throw the exception if the apply is not successful - this is because the texture may be locked for
                //editing in which case the texture has already been applied
            }
            material.SetTexture(shaderVariable, textures[index]);
        }

        public void OnDestroy()
        {
            List<Texture2D> builtinTextures = Bootstrap.GetInstance().Resources.Textures.All;
            for(int i = 0; i < textures.Count;i++)
            {
                // Textures that appear in the shared built-in resource list are left alone. Only
                // textures absent from it are destroyed, and they are destroyed immediately.
                if(!builtinTextures.Contains(textures[i]))
                {
                    DestroyImmediate(textures[i], false);
                }
            }
        }

        public Vector3 GetCartesianCoordinate(int x, int y)
        {
            switch (this.mappingType)
            {
                case CoordinateMapping.CubeSphereMapped:
                    Color pixel = Bootstrap.GetInstance().Resources.Textures.CubeSphereCoordinateTexture.GetPixel(x, y);
                    // The lookup texture stores a direction in its colour channels. Each channel
                    // is mapped from 0..1 to -1..1, so a red value of 0.75 gives x = 0.5.
                    return new Vector3(pixel.r * 2 - 1, pixel.g * 2 - 1, pixel.b * 2 - 1);
                case CoordinateMapping.SimpleSphereMapped:
                    // x spans 0 to 360 across the first texture's width and y spans -90 to 90
                    // across its height, on a sphere of radius 0.5. For a texture 256 pixels wide,
                    // x = 128 gives 180. This case needs at least one texture in the list.
                    return BriroDexExtensions.SphericalToCartesianCoords(new Vector3((x / (float)this.textures[0].width) * 360, ((y / (float)this.textures[0].height) - 0.5f) * 180, 0.5f));
                default:
                    return Vector3.zero;
            }
        }
    }
}
