/*
 * Builds a moon surface texture from layered LibNoise modules: a billow terrain split into dark
 * and light regions by a Perlin selector, five Voronoi crater layers combined by minimum, all
 * blended and rescaled to 0..1. The noise is sampled per pixel into each cube-sphere side texture,
 * handed to the texturer to build one top texture, and then rewritten so red and green hold a
 * slope-based normal while blue keeps the height. CreateCrater edits side heights in place and
 * reapplies them to the texturer.
 */
using UnityEngine;
using LibNoise.Generator;
using LibNoise.Operator;

public class MoonPlanetMapper {
	public static CustomOpaqueGradient Gradient;
	public static Vector3[,] CartesianCoords;
	
	public MoonPlanetMapper () {
	}

	public static Texture2D Map(float lightDarkRatio) {
		int seed = Random.Range(int.MinValue, int.MaxValue);
		lightDarkRatio = lightDarkRatio.Remap( 0f, 1f, -1f, 1f );


		// Define the noise sources.
		Billow baseTerrain = new Billow (10.0, 2.0, 0.8, 6, seed * 6 + 12345, LibNoise.QualityMode.High);
		Perlin cellArea = new Perlin (5.0, 2.0, 0.5, 6, seed * 4 - 12345, LibNoise.QualityMode.High);
		
		// Clamping the Voronoi output to -1..0, then scaling by 2 and biasing by 1, spreads it
		// over -1..1 (for example -0.5 becomes 0). The outer 0.3 narrows that to -0.3..0.3, so
		// this finest layer gives the shallowest craters.
		ScaleBias craters1Scaled = new ScaleBias (0.3, 0.0, 
			new ScaleBias(2.0, 1.0, new Clamp(-1.0, 0.0, 
			    new Voronoi ( 30.0, 1.0, seed * 10 - 4509278, true) ) ) );

		ScaleBias craters2Scaled = new ScaleBias (0.5, 0.0, 
			new ScaleBias(2.0, 1.0, new Clamp(-1.0, 0.0, 
			    new Voronoi ( 10.0, 1.0, seed * 10 - 2083457, true) ) ) );

		ScaleBias craters3Scaled = new ScaleBias (0.7, 0.0, 
			new ScaleBias(2.0, 1.0, new Clamp(-1.0, 0.0, 
			    new Voronoi ( 5.0, 1.0, seed * 10 - 9283, true) ) ) );

		// These two layers skip the outer scale and keep the full -1..1 range, so they cut
		// deepest.
		ScaleBias craters4Scaled = new ScaleBias (2.0, 1.0, new Clamp(-1.0, 0.0,
            new Voronoi(2.0, 1.0, seed * 10 - 23563, true) ) );

		ScaleBias craters5Scaled = new ScaleBias (2.0, 1.0, new Clamp(-1.0, 0.0, 
            new Voronoi(0.5, 1.0, seed * 10 - 345674, true) ) );

		// At each point Min keeps the lowest of the five layers, so the deepest crater wins where
		// craters overlap.
		Min craters = new Min(craters5Scaled, new Min(craters1Scaled, new Min(craters4Scaled, new Min(craters2Scaled, craters3Scaled))));
		
		// A larger lightDarkRatio raises the bias on the Perlin control, which moves more points
		// across the Select boundary.
		ScaleBias cellAreaScaleBias = new ScaleBias (1.0, 0.5 + lightDarkRatio, cellArea);

		// Both branches use the same billow pattern, biased to 0.15 and 0.85, giving a dark and a
		// light version of one shape.
		Select terrainType = new Select(
			new ScaleBias (0.15, 0.15, baseTerrain),
			new ScaleBias (0.15, 0.85, baseTerrain), 
			cellAreaScaleBias);
		
		// The higher the number, the blurrier the edge becomes. (0-0.5)
		terrainType.FallOff = 0.5;
		
		// Craters act as the Blend control. A control near -1 yields the flattened billow near
		// -0.95, and a control near 1 yields the light/dark terrain.
		Blend finalTerrain = new Blend(new ScaleBias (0.05, -0.95, baseTerrain), terrainType, craters);
		
		// Maps roughly -1..1 into 0..1 for colour channels, so -1 becomes 0 and 1 stays 1.
		ScaleBias finalScaleBias = new ScaleBias( 0.5, 0.5, finalTerrain ); 
		
		CubeSphere sphere = new CubeSphere();
		sphere.Initialize();
		sphere.CreateMesh(256, 256);
		sphere.Subdivide2(7);
		
		CubeSphereTexturer texturer = new CubeSphereTexturer(sphere);
		Texture2D topTexture = new Texture2D(texturer.Sphere.TextureWidth, texturer.Sphere.TextureHeight);
		topTexture.wrapMode = TextureWrapMode.Repeat;
		
		texturer.Textures.Add(topTexture);
		// Each side gets two textures. Index 0 receives the height below, and index 1 is the one
		// labelled for normals.
		int textureSize = ((CubeSphere)texturer.Sphere).SideTextureResolution;
		foreach (CubeSphereSideTexture side in texturer.Sides) {
			Texture2D sideTexture = new Texture2D (textureSize, textureSize, TextureFormat.ARGB32, false);
			sideTexture.wrapMode = TextureWrapMode.Repeat;
			sideTexture.filterMode = FilterMode.Point;
			side.Textures.Add(sideTexture);

			// normals
			sideTexture = new Texture2D (textureSize, textureSize, TextureFormat.ARGB32, false);
			sideTexture.wrapMode = TextureWrapMode.Repeat;
			sideTexture.filterMode = FilterMode.Point;
			side.Textures.Add(sideTexture);
		}

		// Temporarily save the noise to the side textures.
		foreach( var side in texturer.Sides ) {
			for( int j = 0; j < textureSize; j++ )
				for( int i = 0; i < textureSize; i++ ) {
					Vector3 cartesianCoord = side.GetCartesianCoordinate(i, j);
					float pixelValue = (float)finalScaleBias.GetValue( cartesianCoord  );
					side.Textures[0].SetPixel(i, j, new Color(pixelValue, pixelValue, pixelValue, 1f));
				}
			side.Textures[0].Apply();
		}

		// Side heights are filled and applied before this call, and the side textures are
		// destroyed right after it, so the returned top texture is the only result kept.
		texturer.ApplySideTexture(0, 0);
		texturer.Textures[0].Apply();
		foreach( var side in texturer.Sides ) {
			foreach( Texture2D t in side.Textures ) {
				UnityEngine.Object.Destroy(t);
			}
		}
		// The normal is written in place, but only into red and green, so neighbouring blue
		// heights read later are still unchanged.
		for (int top_y = 0; top_y < texturer.Textures[0].height; top_y++) {
			for (int top_x = 0; top_x < texturer.Textures[0].width; top_x++) {
				Color col = texturer.Textures[0].GetPixel(top_x, top_y);
				Vector3 normal = CalculateNormal(texturer.Textures[0], top_x, top_y);
				texturer.Textures[0].SetPixel(top_x, top_y, new Color(normal.x, normal.y, col.b, col.a));
			}
		}
		texturer.Textures[0].Apply();
		return texturer.Textures[0];
	}
	
	public static void CreateCrater(CubeSphereTexturer texturer, Vector3 pos, float size) {
		pos = pos.normalized * 0.5f;
		int textureSize = ((CubeSphere)texturer.Sphere).SideTextureResolution;
		foreach( var side in texturer.Sides ) {
			for(int y = 0; y < textureSize; y++) {
				for(int x = 0; x < textureSize; x++) {
					Vector3 pixelCartesianCoord = side.GetCartesianCoordinate(x, y);
					CreateCraterPixel(side, pos, size, x, y, pixelCartesianCoord);
				}
			}
			side.Textures[0].Apply();
		}
		texturer.ApplySideTexture(0, 0);
	}
	
	private static void CreateCraterPixel(CubeSphereSideTexture side, Vector3 pos, float size, int x, int y, Vector3 pixelCoord) {
		float distance = (pos - pixelCoord).magnitude;
		if(distance <= size) {
			Color col = side.Textures[0].GetPixel(x, y);
			
			// Because distance never exceeds size, dist stays at most about 0.91. Crater depth
			// then runs from 0.175 at the centre to about 0.585 at the rim (0.175 + 0.6 × 0.91⁴).
			float dist =  distance / (size * 1.1f);
			
			float size2 = .3f;
			
			float craterDropoff = (1f - size2) * 0.25f;
			float crater = craterDropoff + size2 * 2 * Mathf.Pow(dist, 4);
			
			float craterHeight = crater - 0.5f;
			
			float terrain = col.r.Remap(0, 1, -.5f, .5f);
			// Averages the crater profile with the existing terrain in the -0.5..0.5 range, then
			// maps the result back to 0..1.
			float craterHeightRemapped = ((craterHeight + terrain) / 2).Remap(-.5f, .5f, 0, 1);
			
			col = new Color(craterHeightRemapped, craterHeightRemapped, craterHeightRemapped, 0);
			
			side.Textures[0].SetPixel(x, y, col);
		}
	}
	
	
	private static void CreateGradient() {
		var baseCol = new Color(0.5f, 0.5f, 0.5f);
		Gradient = new CustomOpaqueGradient( new GradientColorKey[] {
			new GradientColorKey( baseCol.Brighten( 0.5f ), 0 ),
			new GradientColorKey( baseCol.Brighten( 1.2f ), 1 ) } );
	}
	
	private static Color GetTerrainColor( float noise ) {
		// Gradient is built lazily on first use and then shared by every later call.
		if ( Gradient == null ) {
			CreateGradient();
		}
		return Gradient.Evaluate( noise );
	}
	
	/// <summary>
	/// Uses central differences of the blue channel. Adding 1 and halving moves each -1..1
	/// difference into 0..1 so it can be stored as a colour, with z fixed at 1 and the vector left
	/// unnormalised. Edge reads fall outside the texture and are resolved by its Repeat wrap mode.
	/// </summary>
	public static Vector3 CalculateNormal(Texture2D heightMap, int x, int y) {
		float s01 = heightMap.GetPixel(x - 1, y).b;
		float s21 = heightMap.GetPixel(x + 1, y).b;
		
		float s10 = heightMap.GetPixel(x, y - 1).b;
		float s12 = heightMap.GetPixel(x, y + 1).b;

		float dhdx = (s01 - s21 + 1) * 0.5f;
		float dhdy = (s10 - s12 + 1) * 0.5f;
		
		Vector3 normal = new Vector3(dhdx, dhdy, 1) ;
		return normal;
	}
}
