/*
 * Builds a procedural height-and-normal texture for a terrestrial planet. Map seeds several
 * LibNoise generators from one random value and chains them through ScaleBias, Clamp, Select and
 * Blend operators into a single module. It samples that module at the 3D point of every texel on
 * each face of a cube sphere. The faces are merged into one texture and the per-face textures are
 * destroyed. A last pass packs a slope-based normal into red and green and keeps the height in
 * blue. The static Gradient is built lazily by GetTerrainColor and shared across calls.
 */
using System;
using LibNoise;
using LibNoise.Generator;
using LibNoise.Operator;
using UnityEngine;

public class TerrestrialPlanetMapper {

    /// <summary>
    /// GetTerrainColor builds this only while it is null, so later calls reuse the same gradient.
    /// </summary>
    public static CustomOpaqueGradient Gradient;
    public static Texture2D CartesianCoords;

    /// <summary>
    /// Each call draws a fresh seed, so two calls with identical arguments produce different
    /// planets.
    /// </summary>
    public static Texture2D Map(float landSeaRatio, float mountains, float islands, int alien) {
        // Derived seeds such as randomSeed*2+12345 can exceed the int range; C# integer arithmetic
        // is unchecked by default, so they wrap instead of throwing.
        int randomSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        // The remapped ratio is added to the 0.5 bias of islandClamp, so it raises or lowers the
        // control value that decides between land and sea.
        landSeaRatio = landSeaRatio.Remap( 0, 1, -1, 1 );
        mountains *= 0.1f;
        islands *= 10f;

        RidgedMultifractal groundRidges = new RidgedMultifractal(500.0, 2.5, 6, randomSeed*2+12345, QualityMode.High);
        Billow groundBillow = new Billow(10.0, 2, 0.8, 6, randomSeed*6+12345, QualityMode.High);
        RidgedMultifractal oceanRidges = new RidgedMultifractal(5.0, 3.5, 6, randomSeed*-2+54321, QualityMode.High);
        Perlin islandPerlin = new Perlin(islands, 2, 0.5, 6, randomSeed*4-12345, QualityMode.High);
        Perlin basePerlin = new Perlin(5f, 2, 0.5, 6, randomSeed, QualityMode.High);

        // With mountains 0, both scale and bias are 0, so the mask is a constant 0 and the Select
        // below sees the same control value whatever the Perlin noise does.
        ScaleBias mountainMask = new ScaleBias(mountains == 0 ? 0 : 1, mountains, basePerlin);
        Clamp invertBillowMask = new Clamp(-0.9, 0.9, groundBillow);
        ScaleBias ground1Clamp = new ScaleBias(0.1625, -0.675, invertBillowMask);
        ScaleBias ground2Scale = new ScaleBias(0.1, 0.8, groundRidges);
        Select ground2Clamp = new Select(ground2Scale, ground1Clamp, mountainMask);
        ground2Clamp.FallOff = 0.25;
        ScaleBias groundAdjust = new ScaleBias(0.8, 0.2, ground2Clamp);
        ScaleBias seaClamp = new ScaleBias(0.2, -0.8, oceanRidges);
        ScaleBias islandClamp = new ScaleBias(1f, 0.5f + landSeaRatio, islandPerlin);

        // islandClamp decides whether a sample comes from the land chain or from the ocean ridges;
        // FallOff 0.5 blends across that boundary instead of cutting it hard.
        ModuleBase combine = new Select( groundAdjust, seaClamp, islandClamp);
        ( (Select)combine ).FallOff = 0.5;

        // Alien variants replace the land/sea mix: 0 uses bare ocean ridges, and 1 to 3 blend or
        // multiply the raw generators. Values above 3, like values below 0, keep the default mix.
        if( alien > -1 ) {
            ScaleBias voronoiClamp = new ScaleBias(0.5, 0.5, new Voronoi(20.0, 0.1, randomSeed+108642, true));
            if( alien == 0 ) {
                combine = oceanRidges;
            }
            if( alien == 1 ) {
                combine = new Blend( voronoiClamp, oceanRidges, ground1Clamp);
            }
            if (alien == 2) {
                combine = new Blend( oceanRidges, islandPerlin, groundBillow);

            }
            if( alien == 3 ) {
                combine = new Blend(new Multiply(voronoiClamp, oceanRidges), groundRidges, islandPerlin);
            }
        }
        // ScaleBias 0.5, 0.5 maps noise in -1..1 to 0..1, for example -1 to 0, 0 to 0.5 and 1 to
        // 1, which fits color channels.
        ScaleBias finalClamp = new ScaleBias(0.5, 0.5, combine);

        // Each face gets two point-filtered, clamped textures; Map writes only into index 0.
        CubeSphere c = new CubeSphere();
        c.Initialize();
        c.CreateMesh(512, 512);
        c.Subdivide2(7);
        CubeSphereTexturer tex = new CubeSphereTexturer(c);
        Texture2D origin = new Texture2D(tex.Sphere.TextureWidth, tex.Sphere.TextureHeight);
        origin.wrapMode = TextureWrapMode.Clamp;
        tex.Textures.Add(origin);
        int sideTextureResolution = ((CubeSphere)tex.Sphere).SideTextureResolution;
        foreach (CubeSphereSideTexture n in tex.Sides) {
            Texture2D sideTexture = new Texture2D(sideTextureResolution, sideTextureResolution, TextureFormat.ARGB32, false);
            sideTexture.wrapMode = TextureWrapMode.Clamp;
            sideTexture.filterMode = FilterMode.Point;
            n.Textures.Add(sideTexture);
            sideTexture = new Texture2D(sideTextureResolution, sideTextureResolution, TextureFormat.ARGB32, false);
            sideTexture.wrapMode = TextureWrapMode.Clamp;
            sideTexture.filterMode = FilterMode.Point;
            n.Textures.Add(sideTexture);
        }

        foreach (CubeSphereSideTexture side in tex.Sides) {
            for (int y = 0; y < sideTextureResolution; y++) {
                for (int x = 0; x < sideTextureResolution; x++) {
                    Vector3 a = side.GetCartesianCoordinate(x, y);
                    float h = (float)(finalClamp.GetValue(a));
                    // Height is written as grey, so every channel holds it; the normal pass later
                    // reads the blue channel.
                    side.Textures[0].SetPixel(x, y, new Color(h, h, h, 1));
                }
            }
            side.Textures[0].Apply();
        }

        tex.ApplySideTexture(0, 0);
        tex.Textures[0].Apply();
        // From here on only tex.Textures[0] is read, because the per-face textures are destroyed
        // once merged.
        foreach (CubeSphereSideTexture s in tex.Sides) {
            foreach (Texture2D t in s.Textures) {
                UnityEngine.Object.Destroy(t);
            }
        }

        // Overwriting red and green while keeping blue does not depend on order: CalculateNormal
        // reads only blue from neighbours, and blue still holds the untouched height.
        for (int y = 0; y < tex.Textures[0].height; y++) {
            for (int x = 0; x < tex.Textures[0].width; x++) {
                Color heightPixel = tex.Textures[0].GetPixel(x, y);
                Vector3 normal = CalculateNormal(tex.Textures[0], x, y);
                tex.Textures[0].SetPixel(x, y, new Color(normal.x, normal.y, heightPixel.b, heightPixel.a));
            }
        }

        tex.Textures[0].Apply();

        return tex.Textures[0];
    }

    static void CreateGradient() {
        Color deepSea = new Color(9f / 255, 84f / 255, 146f / 255);
        Color desert = new Color(133f / 255, 45f / 255, 24f / 255);
        Color border = new Color(92f / 255, 19f / 255, 2f / 255);
        Color desertBright = LorriRioUtils.Color.Brighten(desert, 0.5f);
        Color mud = new Color(85f / 255, 36f / 255, 0);
        Gradient = new CustomOpaqueGradient(new[] {
            new GradientColorKey(LorriRioUtils.Color.Darken(deepSea, 0.15f), 0), //DEEP SEA
            new GradientColorKey(deepSea, 0.18f), //Shallow Sea
            new GradientColorKey(desertBright, 0.2f), //Desert
            new GradientColorKey(desert, 0.22f), //Desert
            new GradientColorKey(LorriRioUtils.Color.Darken(desert, 0.5f), 0.35f), //Mountain
            new GradientColorKey(LorriRioUtils.Color.Darken(desert, 0.2f), 0.5f), //Mountain
            new GradientColorKey(border, 0.81f), //Mountain Tops
            new GradientColorKey(mud, 0.9f), //North and South Pole
        });
    }

    static Color GetTerrainColor( float noise ) {
        if( Gradient == null )
            CreateGradient();
        return Gradient.Evaluate( noise );
    }

    /// <summary>
    /// Central difference of the blue heights mapped to 0..1. Flat ground gives 0.5; left 0.6 and
    /// right 0.4 give (0.2+1)*0.5 = 0.6. z is fixed at 1 and the vector is not normalised. For x-1
    /// or y+1 outside the image, the result depends on the texture's wrap mode.
    /// </summary>
    public static Vector3 CalculateNormal( Texture2D heightMap, int x, int y ) {
        float samp0 = heightMap.GetPixel( x - 1, y ).b;
        float samp1 = heightMap.GetPixel( x + 1, y ).b;
        float samp2 = heightMap.GetPixel( x, y - 1 ).b;
        float samp3 = heightMap.GetPixel( x, y + 1 ).b;
        float nx = (samp0 - samp1 + 1f) * 0.5f;
        float ny = (samp2 - samp3 + 1f) * 0.5f;
        Vector3 normal  = new Vector3( nx, ny, 1 );
        return normal;
    }

    /// <summary>
    /// Same formula as the texture overload, applied to four heights that have already been
    /// sampled.
    /// </summary>
    public static Vector3 CalculateNormal( float left, float right, float top, float bottom ) {
        float nx = (left - right + 1f) * 0.5f;
        float ny = (top - bottom + 1f) * 0.5f;
        Vector3 normal = new Vector3( nx, ny, 1 );
        return normal;
    }

}
