/*
 * Tests for the graphic asset creator: most tests build a creator scene, drive it through its
 * input fields, buttons, switches and spinners, and then read back the textures, materials, saved
 * files or camera state they produce. Others build the texture settings, the converter, the sphere
 * meshes and the body texturers directly. The helpers find a child part, build the save path of a
 * named PNG, measure the share of drawn pixels at or above a height, and compare colours within a
 * tolerance. Tests that generate random textures seed UnityEngine.Random with 7 first, so their
 * bounds hold on every run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.graphicassetcreator;
using uk.co.brirodex.pocketuniverse.input;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CreatorTests
    {
        /// <summary>
        /// Returns the first T on the creator or its children, inactive ones included because of
        /// the true argument; if there is none, indexing the empty array throws, so each test needs
        /// the scene to hold the part it asks for.
        /// </summary>
        private static T Part<T>(GraphicAssetCreatorController creator) where T : Component
        {
            return creator.gameObject.GetComponentsInChildren<T>(true)[0];
        }

        /// <summary>
        /// Path where a capture named name is written: a "Graphic Assets" folder under
        /// persistentDataPath with ".png" appended, so "Earth" gives …/Graphic Assets/Earth.png.
        /// </summary>
        private static string AssetPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, "Graphic Assets", name + ".png");
        }

        // Share of the drawn pixels whose height (blue) is at least the level.
        private static float ShareAbove(Texture2D texture, float level)
        {
            int drawn = 0, above = 0;
            foreach (Color c in texture.GetPixels())
            {
                // Texels with zero alpha are undrawn and are left out of both counts.
                if (c.a == 0) continue;
                drawn++;
                if (c.b >= level) above++;
            }
            // If no texel is drawn this is 0/0f, which is NaN, and every comparison in the callers
            // then fails.
            return above / (float)drawn;
        }

        private static void AssertColor(Color expected, Color actual)
        {
            // Each channel may differ by under 0.01, which absorbs the 8-bit rounding (steps of
            // about 0.004) of colours read back from textures.
            Assert.True(Mathf.Abs(expected.r - actual.r) < 0.01f && Mathf.Abs(expected.g - actual.g) < 0.01f
                && Mathf.Abs(expected.b - actual.b) < 0.01f && Mathf.Abs(expected.a - actual.a) < 0.01f,
                "expected " + expected + " got " + actual);
        }

        [Fact]
        public void CaptureWritesTheNamedPngOfTheAskedSize()
        {
            GraphicAssetCreatorController creator = Scene.Creator();
            creator.NameInputField.text = "Earth";
            creator.WidthInputField.text = "64";
            creator.HeightInputField.text = "32";
            // The name and the two sizes are read when capture is clicked, so all three must be
            // set first.
            creator.CaptureButton.onClick.Invoke();

            // The 1x1 size is only a placeholder; LoadImage resizes the texture to the decoded
            // PNG.
            Texture2D image = new Texture2D(1, 1);
            Assert.True(image.LoadImage(File.ReadAllBytes(AssetPath("Earth"))));
            Assert.Equal(64, image.width);
            Assert.Equal(32, image.height);
            // Nothing is drawn, and the alpha pass keeps an empty black pixel transparent.
            AssertColor(new Color(0, 0, 0, 0), image.GetPixel(10, 10));
        }

        [Fact]
        public void CaptureWithoutNameOrNumericWidthLogsThatSavingFailed()
        {
            GraphicAssetCreatorController creator = Scene.Creator();
            // Console output goes to a StringWriter so the failure messages can be counted; the
            // finally puts the real writer back even if a click throws.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                // Two failing captures: the first with an empty name, the second with a name but a
                // width that is not a number.
                creator.NameInputField.text = "";
                creator.CaptureButton.onClick.Invoke();
                creator.NameInputField.text = "Moon";
                creator.WidthInputField.text = "wide";
                creator.CaptureButton.onClick.Invoke();
            }
            finally { Console.SetOut(console); }

            // Splitting on the message gives one more piece than there are occurrences, so this
            // checks that it was written exactly twice.
            Assert.Equal(2, log.ToString().Split("Saving Screenshot Failed").Length - 1);
            // Neither failure may leave any file in the assets folder.
            Assert.Empty(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Graphic Assets")));
        }

        [Fact]
        public void AlphaSwitchClearsOnlyDepthSoTheBackgroundStaysEmpty()
        {
            GraphicAssetCreatorController creator = Scene.Creator();
            // Skybox is the starting state, and the switch must toggle between Depth and Skybox
            // both ways.
            Assert.Equal(CameraClearFlags.Skybox, creator.Camera.clearFlags);
            creator.AlphaSwitch.IsOn = true;
            Assert.Equal(CameraClearFlags.Depth, creator.Camera.clearFlags);
            creator.AlphaSwitch.IsOn = false;
            Assert.Equal(CameraClearFlags.Skybox, creator.Camera.clearFlags);
        }

        [Fact]
        public void BodyTextureGeneratorShowsAndSavesTheChosenBodyType()
        {
            GraphicAssetCreatorController creator = Scene.Creator();
            var generator = Part<GraphicAssetCreatorBodyTextureGenerator>(creator);
            UnityEngine.Random.InitState(7);

            // Index 0: the planet, mostly land (heights from 0.2 up) at this land/sea ratio, with seas.
            generator.RefreshButton.onClick.Invoke();
            Texture2D planet = (Texture2D)generator.renderer.material.GetTexture("_SecondaryTex");
            // The atlas holds three 512 faces across and two down, each with 8 pixels of padding
            // on both sides: 3*512+6*8 = 1584 wide and 2*512+4*8 = 1056 high.
            Assert.Equal(3 * 512 + 6 * 8, planet.width);
            Assert.Equal(2 * 512 + 4 * 8, planet.height);
            // Heights are in blue, so land is the share of drawn texels at 0.2 or above.
            float land = ShareAbove(planet, 0.2f);
            Assert.True(land > 0.6f && land < 0.95f, "land " + land);
            // The refresh also writes the texture to disk under this name.
            Assert.True(File.Exists(AssetPath("Asset SecondaryTex")));

            // The spinner picks index 1: the moon, with crater floors far below its plains.
            generator.IndexSpinner.PlusButton.onClick.Invoke();
            Texture2D moon = (Texture2D)generator.renderer.material.GetTexture("_SecondaryTex");
            // A moon face is 256, so the atlas is 3*256+48 = 816 wide.
            Assert.Equal(3 * 256 + 6 * 8, moon.width);
            // More than 1% of drawn texels must lie below 0.05, and more than 10% at or above 0.3.
            Assert.True(1 - ShareAbove(moon, 0.05f) > 0.01f);
            Assert.True(ShareAbove(moon, 0.3f) > 0.1f);
        }

        [Fact]
        public void LowLandSeaRatioGivesMostlySea()
        {
            // The settings work on a bare GameObject outside the creator; a land/sea ratio of 0.1
            // with one island must leave under 5% of texels at 0.2 or above.
            PlanetTextureSettings settings = new GameObject("Settings").AddComponent<PlanetTextureSettings>();
            settings.LandSeaRatio = 0.1f;
            settings.Islands = 1;
            UnityEngine.Random.InitState(7);
            Assert.True(ShareAbove(settings.Generate(), 0.2f) < 0.05f);
        }

        [Fact]
        public void ConverterButtonMakesTheGasGiantSecondaryTexture()
        {
            // Every map texel has red 0.25 and green 0.75, so any pixel of the result can be
            // checked.
            Texture2D heightMap = new Texture2D(16, 8);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 16; x++)
                    heightMap.SetPixel(x, y, new Color(0.25f, 0.75f, 0, 1));
            GraphicAssetCreatorController creator = Scene.Creator(c => Part<GraphicAssetTextureConverter>(c).OriginalHeightMap.texture = heightMap);
            var converter = Part<GraphicAssetTextureConverter>(creator);
            creator.NameInputField.text = "Jupiter";
            converter.CylindricalToCubeConvertButton.onClick.Invoke();

            // The result keeps the map's 16x8 size and is the same object that was set on the gas
            // giant material.
            Texture2D result = (Texture2D)converter.ResultSecondaryTexture.texture;
            Assert.Same(result, converter.GasGiantMaterial.GetTexture("_SecondaryTex"));
            Assert.Equal(16, result.width);
            Assert.Equal(8, result.height);
            // Noise height in red; the map's red and green in green and blue.
            Color c0 = result.GetPixel(3, 2);
            // Red holds noise, so the expected colour copies it; only green, blue and alpha are
            // compared.
            AssertColor(new Color(c0.r, 0.25f, 0.75f, 1), c0);
            // The saved file takes the name field plus " SecondaryTex".
            Assert.True(File.Exists(AssetPath("Jupiter SecondaryTex")));
            // The noise has a fixed seed: converting again gives the same heights.
            converter.CylindricalToCubeConvertButton.onClick.Invoke();
            // Exact equality, with no tolerance, after a second conversion.
            Assert.Equal(c0, ((Texture2D)converter.ResultSecondaryTexture.texture).GetPixel(3, 2));
        }

        [Fact]
        public void ConvertTextureLaysALatitudeMapOntoTheCubeFaces()
        {
            // Height rises from the south pole (row 0) to the north pole.
            Texture2D map = new Texture2D(64, 32);
            // Row y gets y/31, so row 0 is 0, row 31 is 1 and the middle rows are near 0.5.
            for (int y = 0; y < 32; y++)
                for (int x = 0; x < 64; x++)
                    map.SetPixel(x, y, new Color(y / 31f, y / 31f, y / 31f, 1));
            Texture2D atlas = CylindricalToCubeMapper.ConvertTexture(map);

            // S is the face size and P the padding of the atlas that ConvertTexture returns.
            const int S = 512, P = 8;
            // Height in blue: side 5 is the face around +y, side 2 around -y, side 0 on the equator.
            float north = atlas.GetPixel(2 * S + 5 * P + S / 4, P + S / 4).b;
            float south = atlas.GetPixel(2 * S + 5 * P + S / 4, S + 3 * P + S / 4).b;
            float equator = atlas.GetPixel(P + S / 2, S + 3 * P + S / 2).b;
            Assert.True(north > 0.75f, "north " + north);
            Assert.True(south < 0.25f, "south " + south);
            Assert.True(Mathf.Abs(equator - 0.5f) < 0.05f, "equator " + equator);
        }

        [Fact]
        public void PlanetPreviewPaintsTheChosenPaletteAndBodyType()
        {
            var preview = Part<GraphicAssetCreatorPlanetPreview>(Scene.Creator());
            // The expectations use index 1 as the last palette and index 0 after the spinner, so
            // two palettes are assumed.
            ColorArray[] palettes = preview.Constants.DefaultAlienColors;
            Material surface = preview.Renderer.materials[0], atmosphere = preview.Renderer.materials[1];

            // No index chosen: the last palette, its atmosphere colour (the fourth) made 90% opaque.
            AssertColor(palettes[1].Colors[3].SetA(0.9f), atmosphere.GetColor("_AtmosphereColor"));
            // The spinner up and down chooses palette 0: the ramp starts at its darkened ocean colour.
            preview.IndexSpinner.PlusButton.onClick.Invoke();
            preview.IndexSpinner.MinusButton.onClick.Invoke();
            Texture2D ramp = (Texture2D)surface.GetTexture("_MainTex");
            // The first pixel of the ramp is compared with the palette's first colour darkened by
            // 0.15.
            AssertColor(LorriRioUtils.Color.Darken(palettes[0].Colors[0], 0.15f), ramp.GetPixel(0, 0));
            AssertColor(palettes[0].Colors[3].SetA(0.9f), atmosphere.GetColor("_AtmosphereColor"));

            // A moon: a plain ramp between its two colours and a clear atmosphere made 90% opaque.
            preview.ColorArrayType = GraphicAssetCreatorPlanetPreview.Type.Moon;
            preview.RefreshButton.onClick.Invoke();
            Color[] moon = preview.Constants.DefaultMoonColors[0].Colors;
            // Row 64 is expected to hold the halfway blend (Lerp at 0.5) of the moon's two
            // colours.
            AssertColor(Color.Lerp(moon[0], moon[1], 0.5f), ((Texture2D)surface.GetTexture("_MainTex")).GetPixel(0, 64));
            AssertColor(new Color(1, 1, 1, 0.9f), atmosphere.GetColor("_AtmosphereColor"));
        }

        [Fact]
        public void GasGiantRingAndStarPreviewsShowTheLastPalette()
        {
            GraphicAssetCreatorController creator = Scene.Creator();
            // One constants object, taken from the ring preview, supplies the expected colours for
            // all three previews.
            var constants = Part<GraphicAssetCreatorRingPreview>(creator).Constants;

            Material[] gasMaterials = Part<GraphicAssetCreatorGasGiantPreview>(creator).Renderer.materials;
            AssertColor(constants.DefaultGasGiantColors[1].Colors[0].SetA(0.9f), gasMaterials[1].GetColor("_AtmosphereColor"));
            // The gas giant's surface ramp is expected to be 128 pixels high.
            Assert.Equal(128, ((Texture2D)gasMaterials[0].GetTexture("_MainTex")).height);
            Material ring = Part<GraphicAssetCreatorRingPreview>(creator).Renderers[0].material;
            AssertColor(constants.DefaultRingColors[1].Colors[0], ring.GetColor("_Color"));
            // The ring's _Color takes the palette's first colour and _AltColor its second.
            AssertColor(constants.DefaultRingColors[1].Colors[1], ring.GetColor("_AltColor"));
            var appearance = Part<GraphicAssetCreatorStarPreview>(creator).AppearanceController;
            AssertColor(constants.DefaultYellowStarColors[1].Colors[0], appearance.MeshRenderer.materials[0].GetColor("_Color"));
        }

        [Fact]
        public void RightDragOrbitsAndScrollZoomsTheCreatorCamera()
        {
            GraphicAssetCreatorController creator = Scene.Creator();
            var camera = Part<GraphicAssetCreatorInputController>(creator).CameraController;
            // A press at x 100, a move to x 200 and a release, each followed by an engine step;
            // the 100-pixel sideways drag must turn XZRotation past 9.
            Input.SetMouse(new Vector3(100, 100, 0), true, 1);
            Engine.Step();
            Input.SetMouse(new Vector3(200, 100, 0), true, 1);
            Engine.Step();
            Input.SetMouse(new Vector3(200, 100, 0), false, 1);
            Engine.Step();
            Assert.True(camera.XZRotation > 9f);

            float radius = camera.Radius;
            // A scroll of -300 must push the camera out by more than 2 units of radius.
            Input.SetScroll(new Vector2(0, -300));
            Engine.Step();
            Assert.True(camera.Radius > radius + 2f);
        }

        [Fact]
        public void SphereMeshesAreClosedOutwardSpheresOfTheAskedResolution()
        {
            SimpleSphere simple = new SimpleSphere();
            simple.Initialize();
            simple.CreateMesh(64, 64);
            CubeSphere halves = new CubeSphere();
            halves.Initialize();
            halves.CreateMesh(64, 64);
            halves.Subdivide2(3);
            CubeSphere quarters = new CubeSphere();
            quarters.Initialize();
            quarters.CreateMesh(64, 64);
            quarters.Subdivide4(2);

            // The expected face counts are 36*2+36*23*2 = 1728 for the simple sphere, 12*8 = 96
            // after Subdivide2(3) and 12*16 = 192 after Subdivide4(2).
            Assert.Equal(36 * 2 + 36 * 23 * 2, simple.Faces.Count);
            Assert.Equal(12 * 8, halves.Faces.Count);
            Assert.Equal(12 * 16, quarters.Faces.Count);
            foreach (SphereMesh sphere in new SphereMesh[] { simple, halves, quarters })
            {
                Vector3[] vertices = sphere.Mesh.vertices;
                int[] triangles = sphere.Mesh.triangles;
                foreach (Vector3 v in vertices)
                    Assert.True(Mathf.Abs(v.magnitude - 0.5f) < 1e-4f);
                // Closed: each edge, going by position, is crossed once each way; faces point out.
                Dictionary<string, int> edges = new Dictionary<string, int>();
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
                    // The cross product of two edges follows the winding order; its dot with a+b+c
                    // (three times the centroid) is positive only when the face points away from
                    // the centre.
                    Assert.True(Vector3.Dot(Vector3.Cross(b - a, c - a), a + b + c) > 0);
                    for (int e = 0; e < 3; e++)
                    {
                        // Keys are directed edges built from rounded positions, so copies of a
                        // vertex along a seam still match each other.
                        string key = Key(vertices[triangles[i + e]]) + ">" + Key(vertices[triangles[i + (e + 1) % 3]]);
                        edges[key] = edges.TryGetValue(key, out int n) ? n + 1 : 1;
                    }
                }
                foreach (KeyValuePair<string, int> edge in edges)
                {
                    string[] ends = edge.Key.Split('>');
                    // Each directed edge must occur once, and its reverse must also be present.
                    Assert.Equal(1, edge.Value);
                    Assert.True(edges.ContainsKey(ends[1] + ">" + ends[0]), "open edge " + edge.Key);
                }
            }
        }

        private static string Key(Vector3 v)
        {
            // Rounding to 4 decimals lets seam copies that differ only by float noise share one
            // key.
            return Math.Round(v.x, 4) + "," + Math.Round(v.y, 4) + "," + Math.Round(v.z, 4);
        }

        [Fact]
        public void CubeAtlasPadsEachFaceWithItsNeighboursPixels()
        {
            CubeSphere sphere = new CubeSphere();
            sphere.Initialize();
            sphere.CreateMesh(32, 32);
            CubeSphereTexturer texturer = new CubeSphereTexturer(sphere);
            int S = sphere.SideTextureResolution, P = sphere.Padding;
            // Empty atlas that ApplySideTexture fills from the six side textures.
            texturer.Textures.Add(new Texture2D(sphere.TextureWidth, sphere.TextureHeight));
            // Every face pixel names itself: x in red, y in green, face in blue.
            for (int i = 0; i < 6; i++)
            {
                Texture2D side = new Texture2D(S, S);
                for (int y = 0; y < S; y++)
                    for (int x = 0; x < S; x++)
                        side.SetPixel(x, y, new Color(x / 255f, y / 255f, i / 255f, 1));
                texturer.Sides[i].Textures.Add(side);
            }
            texturer.ApplySideTexture(0, 0);

            // Lower-left corner of each face's interior in the atlas: faces 0 to 2 fill the top
            // row, faces 3 to 5 the bottom row, and each face is framed by P pixels of padding.
            int[,] origin = { { P, S + 3 * P }, { S + 3 * P, S + 3 * P }, { 2 * S + 5 * P, S + 3 * P }, { P, P }, { S + 3 * P, P }, { 2 * S + 5 * P, P } };
            // Angle between neighbouring pixels when a face spans 90 degrees over S-1 steps.
            float step = Mathf.PI / 2 / (S - 1);
            for (int s = 0; s < 6; s++)
                for (int edge = 0; edge < 4; edge++)
                    for (int d = 1; d <= P; d++)
                        for (int k = P; k < S - P; k++)
                        {
                            // The padding pixel d out from the face's edge pixel holds the
                            // neighbouring face's pixel d in from the edge they share.
                            int ex = edge == 0 ? 0 : edge == 1 ? S - 1 : k, ey = edge == 2 ? 0 : edge == 3 ? S - 1 : k;
                            // Edges 0 and 1 are the left and right columns and edges 2 and 3 the
                            // bottom and top rows; (px, py) steps d pixels outward from the edge
                            // pixel.
                            int px = ex + (edge == 0 ? -d : edge == 1 ? d : 0), py = ey + (edge == 2 ? -d : edge == 3 ? d : 0);
                            Color32 held = texturer.Textures[0].GetPixel(origin[s, 0] + px, origin[s, 1] + py);
                            // The padding pixel must be drawn and must come from a different face.
                            Assert.True(held.a > 0 && held.b != s);
                            Vector3 from = texturer.Sides[s].GetCartesianCoordinate(ex, ey);
                            Vector3 to = texturer.Sides[held.b].GetCartesianCoordinate((int)held.r, (int)held.g);
                            // Angular distance from the edge pixel to the source pixel, measured
                            // in pixel steps; it must be within 0.75 of d.
                            float steps = Vector3.Angle(from, to) * Mathf.Deg2Rad / step;
                            Assert.True(Mathf.Abs(steps - d) < 0.75f, "side " + s + " edge " + edge + " depth " + d + ": " + steps);
                        }
        }

        [Fact]
        public void BodyTexturerMapsTexelsToTheSphereAndFreesOnlyItsOwnTextures()
        {
            Texture2D coordinates = new Texture2D(2, 2);
            // Pixel (1, 0) holds (1, 0.5, 0.5), which the cube-mapped texturer must return as the
            // direction (1, 0, 0), within 0.01.
            coordinates.SetPixel(1, 0, new Color(1f, 0.5f, 0.5f, 1));
            Bootstrap bootstrap = Scene.Start(b => b.Resources.Textures.CubeSphereCoordinateTexture = coordinates);
            BodyTexturer cube = new GameObject("Cube").AddComponent<BodyTexturer>();
            cube.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);
            Assert.True((cube.GetCartesianCoordinate(1, 0) - new Vector3(1, 0, 0)).magnitude < 0.01f);

            BodyTexturer simple = new GameObject("Simple").AddComponent<BodyTexturer>();
            simple.Initialize(BodyTexturer.CoordinateMapping.SimpleSphereMapped);
            // 36x18 texture: column 9 is a quarter of 36 and row 9 is the middle of 18, which is
            // why the point expected below is (0, 0, 0.5) at radius 0.5.
            Texture2D own = new Texture2D(36, 18);
            Texture2D builtin = bootstrap.Resources.Textures.All[0];
            simple.Textures.Add(own);
            simple.Textures.Add(builtin);
            // A quarter of the way round the equator.
            Vector3 p = simple.GetCartesianCoordinate(9, 9);
            Assert.True((p - new Vector3(0, 0, 0.5f)).magnitude < 1e-4f);
            Material material = new Material((Shader)null);
            simple.ApplyTexture(material, "_MainTex", 0);
            Assert.Same(own, material.GetTexture("_MainTex"));

            // Destroy takes effect only after an engine step; then the texture the test made
            // compares equal to null, while the built-in resource texture stays alive.
            UnityEngine.Object.Destroy(simple.gameObject);
            Engine.Step();
            Assert.True(own == null);
            Assert.False(builtin == null);
        }
    }
}
