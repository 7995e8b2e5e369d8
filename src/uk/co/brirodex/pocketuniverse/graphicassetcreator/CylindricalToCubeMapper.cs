/*
 * Converts between a cylindrical longitude/latitude texture and the per-face layout of a cube
 * sphere. CylindricalToCubeMapping looks up one texel through a precomputed texture whose colors
 * encode unit-sphere coordinates. ConvertTexture rebuilds a whole height map: it samples the
 * source at each cube-face texel's spherical coordinates, derives normals in a second pass, and
 * merges the faces into a texture with the normal in red and green and the height in blue.
 * ConvertTextureGasGiant instead writes fixed-seed Perlin height plus a resampled normal into a
 * simple-sphere texture. BlendTexture is a repeated box blur with per-channel masking.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {
    public class CylindricalToCubeMapper : MonoBehaviour {

        /// <summary>
        /// Each texel's RGB stores a point on the unit sphere, encoded from -1..1 into 0..1;
        /// CylindricalToCubeMapping decodes it.
        /// </summary>
        public Texture2D CubeSphereCoordinateTexture;

        /**
	 * Retrieves a color value from a cylindrical mapped texture at a given x,y position.
	 *
	 * This method will map the cylindrical texture onto a unit sphere, identify
	 * the cartesian coordinates of the mapped x,y position on the unit sphere,
	 * then using a cubesphere texture that has had cartesian coordinates precalculated
	 * for each position within the texture, identify the color value that represents
	 * the mapped x,y on the unit sphere and return that value.
	 */
        public Color CylindricalToCubeMapping( Texture2D cylindricalTexture, int x, int y ) {
            // Dividing x by width-1 maps the first and last cylindrical columns to 0 and to the
            // full coordinate width. For example, cylindrical width 1025, coordinate width 512 and
            // x 512 give 512*(512/1024) = 256.
            int cubeSphereTexturePointX = (int)(CubeSphereCoordinateTexture.width * ( (float)x / ( cylindricalTexture.width - 1 ) ));
            int cubeSphereTexturePointY = (int)(CubeSphereCoordinateTexture.height * ( (float)y / ( cylindricalTexture.height - 1 ) ));
            Color cubeCoordinateColor = CubeSphereCoordinateTexture.GetPixel( cubeSphereTexturePointX, cubeSphereTexturePointY );
            // Undoes the 0..1 encoding: a channel value of 0.75 becomes 0.5, and 0 becomes -1.
            Vector3 cubeCoordinate = new Vector3( (cubeCoordinateColor.r * 2f) - 1f, (cubeCoordinateColor.g * 2f) - 1f, (cubeCoordinateColor.b * 2f) - 1f );
            Vector3 sphericalCoordinate = cubeCoordinate.CartesianToSphericalCoords();
            float longitude = sphericalCoordinate.x / 360f;
            // Dividing by 180 and adding 0.5 puts a y of 0 at half the texture height and 45 at
            // 0.75 of it; longitude is a plain fraction of 360.
            float latitude = (sphericalCoordinate.y / 180f) + 0.5f;
            int xPixel = (int)(cylindricalTexture.width * longitude);
            int yPixel = (int)(cylindricalTexture.height * latitude);
            return cylindricalTexture.GetPixel( xPixel, yPixel );
        }

        /// <summary>
        /// Box blur: each pass averages the (2*neighbours+1) squared block around every texel. For
        /// example, neighbours 1 averages 9 texels and neighbours 0 just copies each texel.
        /// Channels whose flag is false keep their value from before the pass, and iterations
        /// repeat the pass on its own result.
        /// </summary>
        private static void BlendTexture( Texture2D texture, int neighbours, int iterations, bool blendRed, bool blendGreen, bool blendBlue, bool blendAlpha ) {
            for( int i = 0; i < iterations; i++ ) {
                // Averages for the whole image are buffered before any write, so a pass reads only
                // values from the previous pass and never partly blurred neighbours.
                Color[,] colors = new Color[texture.height, texture.width];
                for( int y = 0; y < texture.height; y++ ) {
                    for( int x = 0; x < texture.width; x++ ) {

                        Color neighbourColors = new Color(0,0,0,0);

                        for( int i2 = -neighbours; i2 < neighbours+1; i2++ ) {
                            for( int j = -neighbours; j < neighbours+1; j++ ) {
                                // Neighbours past the edge come back according to the texture's
                                // wrap mode, for example as repeated edge texels under Clamp.
                                neighbourColors += (texture.GetPixel( x + i2, y + j ));
                            }
                        }

                        neighbourColors /= (2 * neighbours + 1) * (2 * neighbours + 1);

                        colors[y, x] = neighbourColors;
                    }
                }

                for( int y = 0; y < texture.height; y++ ) {
                    for( int x = 0; x < texture.width; x++ ) {

                        Color originalColor = texture.GetPixel( x, y );
                        Color blendedColor = colors[y, x];

                        if( blendRed == false ) {
                            blendedColor = blendedColor.SetR( originalColor.r );
                        }
                        if( blendGreen == false ) {
                            blendedColor = blendedColor.SetG( originalColor.g );
                        }
                        if( blendBlue == false ) {
                            blendedColor = blendedColor.SetB( originalColor.b );
                        }
                        if( blendAlpha == false ) {
                            blendedColor = blendedColor.SetA( originalColor.a );
                        }

                        texture.SetPixel( x, y, blendedColor );

                    }
                }
                texture.Apply();
            }
        }

        /// <summary>
        /// Same slope encoding as TerrestrialPlanetMapper.CalculateNormal: differences in blue
        /// mapped into 0..1, with 0.5 meaning flat and z fixed at 1.
        /// </summary>
        public static Vector3 CalculateNormal( Texture2D heightMap, int x, int y ) {
            float samp0 = heightMap.GetPixel( x - 1, y ).b;
            float samp1 = heightMap.GetPixel( x + 1, y ).b;
            float samp2 = heightMap.GetPixel( x, y - 1 ).b;
            float samp3 = heightMap.GetPixel( x, y + 1 ).b;
            float nx = (samp0 - samp1 + 1f) * 0.5f;
            float ny = (samp2 - samp3 + 1f) * 0.5f;
            Vector3 normal = new Vector3( nx, ny, 1 );
            return normal;
        }

        /// <summary>
        /// originalHeightMap must be CPU-readable, because it is sampled with GetPixel.
        /// </summary>
        public static Texture2D ConvertTexture( Texture2D originalHeightMap ) {
            CubeSphere cubeSphere = new CubeSphere();
            cubeSphere.Initialize();
            // The cube sphere is built as in TerrestrialPlanetMapper.Map; on each face, texture 0
            // receives the copied source pixels and texture 1 the packed result.
            cubeSphere.CreateMesh( 512, 512 );
            cubeSphere.Subdivide2( 7 );
            CubeSphereTexturer tex = new CubeSphereTexturer( cubeSphere );
            Texture2D origin = new Texture2D( tex.Sphere.TextureWidth, tex.Sphere.TextureHeight );
            origin.wrapMode = TextureWrapMode.Clamp;
            tex.Textures.Add( origin );
            int sideTextureResolution = ((CubeSphere)tex.Sphere).SideTextureResolution;
            foreach( CubeSphereSideTexture n in tex.Sides ) {
                Texture2D sideTexture = new Texture2D( sideTextureResolution, sideTextureResolution, TextureFormat.ARGB32, false );
                sideTexture.wrapMode = TextureWrapMode.Clamp;
                sideTexture.filterMode = FilterMode.Point;
                n.Textures.Add( sideTexture );
                sideTexture = new Texture2D( sideTextureResolution, sideTextureResolution, TextureFormat.ARGB32, false );
                sideTexture.wrapMode = TextureWrapMode.Clamp;
                sideTexture.filterMode = FilterMode.Point;
                n.Textures.Add( sideTexture );
            }

            foreach( CubeSphereSideTexture side in tex.Sides ) {
                for( int y = 0; y < sideTextureResolution; y++ ) {
                    for( int x = 0; x < sideTextureResolution; x++ ) {
                        Vector3 circularCoordinate = side.GetCartesianCoordinate( x, y );
                        Vector3 sphericalCoordinate = circularCoordinate.CartesianToSphericalCoords();
                        // Longitude as a fraction of 360 and latitude shifted by one half select
                        // the equirectangular source texel, and RoundToInt picks the nearest one.
                        float longitude = sphericalCoordinate.x / 360f;
                        float latitude = (sphericalCoordinate.y / 180f) + 0.5f;

                        int xPixel = Mathf.RoundToInt( originalHeightMap.width * longitude );
                        int yPixel = Mathf.RoundToInt( originalHeightMap.height * latitude );

                        // The source column is mirrored: xPixel 0 on a 1024-wide source reads
                        // column 1023.
                        side.Textures[0].SetPixel( x, y, originalHeightMap.GetPixel( originalHeightMap.width - xPixel - 1, yPixel ) );
                    }
                }
                side.Textures[0].Apply();
            }

            foreach( CubeSphereSideTexture side in tex.Sides ) {
                for( int y = 0; y < sideTextureResolution; y++ ) {
                    for( int x = 0; x < sideTextureResolution; x++ ) {
                        float h = side.Textures[0].GetPixel( x, y ).r;
                        Vector3 normal = CalculateNormal( side.Textures[0], x, y );
                        // Results go to Textures[1] while neighbours are read from Textures[0], so
                        // writes never alter the heights that later normals sample.
                        side.Textures[1].SetPixel( x, y, new Color( normal.x, normal.y, h, 1 ) );
                    }
                }
                side.Textures[1].Apply();
            }

            // Called with index 1, the per-face textures that hold the packed normal and height.
            tex.ApplySideTexture( 0, 1 );
            tex.Textures[0].Apply();

            return tex.Textures[0];
        }

        /// <summary>
        /// The output has the normal map's size. Height comes from a fixed-seed Perlin module
        /// sampled at each texel's 3D sphere position, so the same normal map gives the same result
        /// on every call.
        /// </summary>
        public static Texture2D ConvertTextureGasGiant( Texture2D normalMap ) {
            SimpleSphere simpleSphere = new SimpleSphere();
            simpleSphere.Initialize();
            simpleSphere.CreateMesh( 128, 128 );
            SimpleSphereTexturer tex = new SimpleSphereTexturer( simpleSphere );
            Texture2D texture = new Texture2D( normalMap.width, normalMap.height );
            tex.Textures.Add( texture );

            LibNoise.Generator.Perlin perlin = new LibNoise.Generator.Perlin( 20.0, 1.0, 0.8, 6, 1234567890, LibNoise.QualityMode.High );

            // Shifts Perlin output from about -1..1 to about 0..1.
            LibNoise.Operator.ScaleBias pAdjust = new LibNoise.Operator.ScaleBias( 0.5f, 0.5f, perlin );

            for( int y = 0; y < tex.Textures[0].height; y++ ) {
                for( int x = 0; x < tex.Textures[0].width; x++ ) {
                    Vector3 a = tex.GetCartesianCoordinate( 0, x, y );

                    float xa = ((float)x / tex.Textures[0].width);
                    float ya = ((float)y / tex.Textures[0].height);
                    // Proportional lookup that never reaches past the last column: with both
                    // widths 256, x 255 gives 255/256*255 = 254.0, truncated to 254.
                    Color normalSample = normalMap.GetPixel( (int)(xa * (normalMap.width - 1f)), (int)(ya * (normalMap.height - 1f)) );
                    Vector2 normal = new Vector2( normalSample.r, normalSample.g );

                    float heightPerlin = (float)(pAdjust.GetValue( a ));

                    // Channel order differs from ConvertTexture: red holds the height, green and
                    // blue the normal, and alpha defaults to 1.
                    Color c = new Color( heightPerlin, normal.x, normal.y );
                    tex.Textures[0].SetPixel( x, y, c );
                }
            }
            tex.Textures[0].Apply();

            return tex.Textures[0];
        }
    }
}
