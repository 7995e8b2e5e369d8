using System;
using System.IO;
using System.Text.Json;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.io;
using uk.co.brirodex.pocketuniverse.panels.view;
using uk.co.brirodex.pocketuniverse.loadgamemenu.view;
using uk.co.brirodex.pocketuniverse.panels;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GamesTests
    {
        private static GameObject assets;

        // A prefab asset: an object under an inactive holder, so it never runs itself but its clones do.
        private static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(assets.transform, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // A prefab asset whose serialized fields are filled as the scene file would fill them.
        private static T FilledPrefab<T>(params Type[] components) where T : Component
        {
            T c = SceneBuilder.AddChild<T>(assets.transform);
            foreach (Type t in components) c.gameObject.AddComponent(t);
            if (c.GetComponent<SphereCollider>() != null) c.GetComponent<SphereCollider>().isTrigger = true;
            return c;
        }

        // A UI prefab asset with parts of its own, filled as the scene would fill them, under a holder of its own.
        private static GameObject UIPrefab<T>() where T : Component
        {
            GameObject holder = new GameObject(typeof(T).Name + "Asset");
            holder.SetActive(false);
            return SceneBuilder.AddChild<T>(holder.transform).gameObject;
        }

        private static ColorArray[] Colors(Color c)
        {
            return new[] { new ColorArray { Colors = new[] { c, c } } };
        }

        private static T AddPrefab<T>(Bootstrap b, UnlockableKey key, float mass, SimpleBody.BodyType type, SimpleBody.BodySubType subType = SimpleBody.BodySubType.None) where T : SimpleBodyPrefab
        {
            T prefab = Scene.AddBodyPrefab<T>(b);
            prefab.UnlockableKey = key;
            prefab.Mass = mass;
            prefab.Density = 1;
            prefab.Type = type;
            prefab.SubType = subType;
            return prefab;
        }

        // What the engine's scene and prefabs hold: the panels' screen manager, hidden panels, the picker's
        // option prefab and cameras, the load menu's tiles, palettes, textures, body models and effects.
        private static void SceneData(Bootstrap b)
        {
            assets = new GameObject("Assets");
            assets.SetActive(false);
            // The project's physics settings: pooled and picker bodies meet nothing.
            for (int layer = 0; layer < 32; layer++)
            {
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Body Pool"), layer);
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Body Selection"), layer);
            }
            PanelsController p = b.Panels;
            PocketUniverseScreenManager manager = SceneBuilder.AddChild<PocketUniverseScreenManager>(p.transform);
            manager.Backdrop = p.Dimmer.gameObject;
            p.ScreenManager = manager;
            foreach (Component view in new Component[] { p.PauseMenuView, p.SettingsMenuView, p.NewGameView, p.LoadingView, p.DialogBoxView,
                p.ScreenBlackOut, p.ScreenFlash, p.ScreenshotShareView, p.AchievementsListView, p.AchievementsDetailsView, p.CreditsView,
                p.TutorialNewGameView, p.MoreGamesView, p.Dimmer.Dimmer, b.Tutorial, b.LoadGameMenu })
                view.gameObject.SetActive(false);
            p.PauseMenuView.AchievementsButton.gameObject.AddComponent<CanvasGroup>();
            // Each list has a scroller of its own.
            b.LoadGameMenu.SavedGamesScroller = SceneBuilder.AddChild<SpringyScrollSnap>(b.LoadGameMenu.MyGames.transform);
            b.LoadGameMenu.ExampleGamesScroller = SceneBuilder.AddChild<SpringyScrollSnap>(b.LoadGameMenu.Examples.transform);
            b.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller = SceneBuilder.AddChild<SpringyScrollSnap>(b.Game.HeadsUpDisplay.BodySelectionView.transform);
            new GameObject("Logo").transform.SetParent(p.ScreenBlackOut.transform, false);

            UIPrefabsContainer ui = b.Resources.Prefabs.UIPrefabs;
            ui.SavedGameView = FilledPrefab<SavedGameView>().gameObject;
            ui.ExampleSavedGameView = FilledPrefab<ExampleSavedGameView>().gameObject;
            ui.BodySelectionOption = UIPrefab<BodyOptionView>();
            ui.MassSliderContainer = UIPrefab<MassSliderContainerView>();
            ui.IntegerSpinnerContainer = UIPrefab<IntegerSpinnerContainerView>();
            ui.StringSpinnerContainer = UIPrefab<StringSpinnerContainerView>();
            ui.ColorSpinnerContainer = UIPrefab<ColorSpinnerContainerView>();
            ui.PositionLockedSwitchContainer = ui.RepulsiveGravitySwitchContainer = UIPrefab<PositionLockedSwitchContainer>();
            ui.SpinSpeedSliderContainer = UIPrefab<SpinSpeedSliderContainerView>();
            ui.ShowHabitableZoneContainer = UIPrefab<ShowHabitableZoneContainerView>();
            ui.RingSpinnerContainer = UIPrefab<RingSpinnerContainerView>();
            ui.DescriptionContainer = UIPrefab<DescriptionContainerView>();
            ui.MultiColorSpinnerContainer = UIPrefab<MultiColorSpinnerContainerView>();
            ui.MultiColorSpinnerContainer.GetComponent<MultiColorSpinnerContainerView>().Spinner.Template.AddComponent<UnityEngine.UI.Image>();
            ui.Achievement = FilledPrefab<AchievementView>(typeof(CanvasGroup)).gameObject;
            ui.Notification = FilledPrefab<NotificationView>(typeof(CanvasGroup)).gameObject;
            var cm = b.Game.HeadsUpDisplay.BodySelectionView.CameraManager;
            cm.RenderTextures = new[] { new RenderTexture(64, 64, 24), new RenderTexture(64, 64, 24), new RenderTexture(64, 64, 24) };
            cm.Cameras = new[] { SceneBuilder.AddChild<Camera>(cm.transform), SceneBuilder.AddChild<Camera>(cm.transform), SceneBuilder.AddChild<Camera>(cm.transform) };
            var extra = b.Game.HeadsUpDisplay.BodySelectionView.ExtraBodiesView;
            extra.Bodies = new[] { SceneBuilder.AddChild<ExtraBodyOptionView>(extra.Grid.transform) };

            ConstantsContainer c = b.Resources.Constants;
            c.DefaultMoonColors = c.DefaultRockyColors = Colors(Color.gray);
            c.DefaultGasGiantColors = Colors(Color.blue);
            c.DefaultYellowStarColors = c.DefaultRedGiantColors = c.DefaultBlueGiantColors = c.DefaultWhiteDwarfColors = Colors(Color.yellow);
            // The ring picker's first option is "no ring".
            c.DefaultRingColors = new[] { new ColorArray { Colors = new Color[0] }, new ColorArray { Colors = new[] { Color.red, Color.blue } } };
            c.StarTemperatureFromMassMultiplier = 1f;
            TexturesContainer t = b.Resources.Textures;
            t.GasGiant = t.Rocky = t.Moon = t.Craters = t.Detail = t.Star = t.ExtraBody = new[] { new Texture2D(4, 4) };

            BodyPrefabsContainer bp = b.Resources.Prefabs.BodyPrefabs;
            bp.PlanetDestructionParticles = Prefab("PlanetDestructionParticles", typeof(ParticleSystem));
            bp.GasGiantDestructionParticles = Prefab("GasGiantDestructionParticles", typeof(ParticleSystem));
            bp.SatelliteDestructionParticles = Prefab("SatelliteDestructionParticles", typeof(ParticleSystem));
            bp.SparkleParticles = Prefab("SparkleParticles", typeof(ParticleSystem));
            bp.Trail = Prefab("Trail", typeof(TrailRenderer));
            bp.Ring = Prefab("Ring", typeof(Ring), typeof(ParticleSystem), typeof(MeshRenderer));
            bp.RocheHandler = Prefab("RocheHandler", typeof(RocheLimitHandler), typeof(SphereCollider));
            bp.RocheHandler.GetComponent<SphereCollider>().isTrigger = true;
            bp.GoldilocksZoneVisualizer = FilledPrefab<GoldilocksZoneVisualizer>(typeof(MeshRenderer)).gameObject;
            MeteorAppearanceController meteor = FilledPrefab<MeteorAppearanceController>(typeof(MeteorBody), typeof(StandardDestructionHandler), typeof(BodySpin), typeof(SphereCollider), typeof(MeshRenderer));
            meteor.GetComponent<MeshRenderer>().materials = new[] { new Material((Shader)null) };
            bp.RockMeteorBodyModels = bp.IceMeteorBodyModels = new[] { meteor.gameObject };
            StarAppearanceController star = FilledPrefab<StarAppearanceController>(typeof(StarBody), typeof(BodySpin), typeof(SphereCollider));
            star.MeshRenderer.materials = new[] { new Material((Shader)null), new Material((Shader)null) };
            bp.StarBodyModels = new[] { star.gameObject };
            BlackHoleAppearanceController hole = FilledPrefab<BlackHoleAppearanceController>(typeof(SimpleBody), typeof(BodySpin), typeof(SphereCollider));
            hole.GetComponent<SimpleBody>().Type = SimpleBody.BodyType.BlackHole;
            bp.BlackHole = hole.gameObject;
            bp.WormHole = FilledPrefab<WormHoleAppearanceController>(typeof(WormholeBody), typeof(SphereCollider)).gameObject;
            SatelliteAppearanceController satellite = FilledPrefab<SatelliteAppearanceController>(typeof(SimpleBody), typeof(BodySpin), typeof(SphereCollider), typeof(TrailRenderer));
            satellite.GetComponent<SimpleBody>().Type = SimpleBody.BodyType.Satellite;
            bp.Satellites = new[] { satellite.gameObject, satellite.gameObject };
            bp.ChristmasParticles = Prefab("ChristmasParticles", typeof(ParticleSystem));
            ExtraBodyHandler snowman = FilledPrefab<ExtraBodyHandler>(typeof(SimpleBody), typeof(SatelliteAppearanceController), typeof(BodySpin), typeof(SphereCollider));
            snowman.Type = SimpleBody.BodyType.Other;
            snowman.Name = "Snowman";
            snowman.Mass = 2;
            snowman.ExtraSpecialBodyIndex = 1;
            bp.ExtraSpecialBodies = new[] { snowman.gameObject };

            AddPrefab<RockyPlanetBodyPrefab>(b, UnlockableKey.RockyPlanet, 10, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Rocky);
        }

        // One prefab of each kind after the rocky planet (spinning, with a ring), the others locked in place.
        private static void AllKinds(Bootstrap b)
        {
            SceneData(b);
            RockyPlanetBodyPrefab rocky = (RockyPlanetBodyPrefab)b.Resources.Prefabs.BodyPrefabs.FullList[b.Resources.Prefabs.BodyPrefabs.FullList.Length - 1];
            rocky.SpinSpeed = 5;
            rocky.SpinAngle = 20;
            rocky.RingColor = b.Resources.Constants.DefaultRingColors[1];
            AddPrefab<RockMeteorBodyPrefab>(b, UnlockableKey.RockMeteor, 0.003f, SimpleBody.BodyType.Meteor, SimpleBody.BodySubType.RockMeteor);
            AddPrefab<MoonBodyPrefab>(b, UnlockableKey.Moon, 0.05f, SimpleBody.BodyType.Moon);
            AddPrefab<GasGiantBodyPrefab>(b, UnlockableKey.GasGiant, 300, SimpleBody.BodyType.GasGiant).Layers = 4;
            AddPrefab<StarBodyPrefab>(b, UnlockableKey.YellowStar, 1000, SimpleBody.BodyType.Star, SimpleBody.BodySubType.YellowStar);
            AddPrefab<BlackHoleBodyPrefab>(b, UnlockableKey.BlackHole, 1000, SimpleBody.BodyType.BlackHole);
            AddPrefab<SatelliteBodyPrefab>(b, UnlockableKey.Satellite1, 0.001f, SimpleBody.BodyType.Satellite);
            AddPrefab<WormholeBodyPrefab>(b, UnlockableKey.Wormhole, 1, SimpleBody.BodyType.WormHole);
            foreach (SimpleBodyPrefab prefab in b.Resources.Prefabs.BodyPrefabs.FullList)
                prefab.PositionLocked = prefab != rocky;
        }

        // A later launch: the first one opens the tutorial instead of a new game.
        private static Bootstrap LaterLaunch(Action<Bootstrap> sceneData = null)
        {
            Scene.Start(sceneData ?? SceneData);
            return Scene.Restart(sceneData ?? SceneData);
        }

        // The main menu's new game, named and confirmed, until its setup sequence is over.
        private static Bootstrap NewGame(Bootstrap b, string name = null)
        {
            b.MainMenu.MainMenuView.NewGameButton.onClick.Invoke();
            Engine.Step(30);
            if (name != null) b.Panels.NewGameView.NameInputField.text = name;
            b.Panels.NewGameView.ConfrimButton.onClick.Invoke();
            Engine.Step();
            Until(() => !NewGameSetupToPlayTransition.GameSetupSequenceActive);
            Engine.Step(60);
            return b;
        }

        // The body picker's option, then a drag's launch through the body controller.
        private static SimpleBody Launch(Bootstrap b, int option, Vector3 position, Vector3 velocity)
        {
            BodyController bc = b.Game.BodyController;
            bc.Initialize(option);
            bc.LaunchPosition = position;
            bc.InitiateBodyLaunch();
            bc.LaunchVelocity = velocity;
            SimpleBody body = bc.SelectedBody;
            bc.LaunchBody();
            Engine.Step(5);
            return body;
        }

        // A new game with one body of each kind launched 100 apart, the moving rocky planet given life.
        private static Bootstrap EveryKind(string name)
        {
            Bootstrap b = NewGame(LaterLaunch(AllKinds), name);
            for (int i = 0; i < b.Resources.Prefabs.BodyPrefabs.FullList.Length; i++)
                Launch(b, i, new Vector3(100 * i, 0, 10), new Vector3(0, 0, i == 0 ? 1 : 0));
            BodyTransitions.AddLife(b.Game.Bodies.Find(x => x.Type == SimpleBody.BodyType.Planet));
            return b;
        }

        private static void Pause(Bootstrap b)
        {
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.PauseMenuButton.onClick.Invoke();
            Engine.Step(60);
        }

        // Pause menu, exit, "yes" to saving: back at the main menu with the game saved.
        private static void SaveAndExit(Bootstrap b)
        {
            Pause(b);
            b.Panels.PauseMenuView.ExitToMenuButton.onClick.Invoke();
            Engine.Step(60);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(120);
        }

        private static Transform OpenLoadMenu(Bootstrap b)
        {
            b.MainMenu.MainMenuView.LoadGameButton.onClick.Invoke();
            Engine.Step(120);
            return b.LoadGameMenu.SavedGamesScroller.ScrollRect.content;
        }

        private static string SavePath(string file)
        {
            return Path.Combine(Application.persistentDataPath, "Saves", file);
        }

        private static bool Until(Func<bool> condition, int frames = 600)
        {
            for (int i = 0; i < frames && !condition(); i++) Engine.Step();
            return condition();
        }

        private static Vector3 Vector(JsonElement e)
        {
            return new Vector3(e.GetProperty("x").GetSingle(), e.GetProperty("y").GetSingle(), e.GetProperty("z").GetSingle());
        }

        [Fact]
        public void NewGameStartsPlayInAnEmptyUniverseWithTheFirstBodySelected()
        {
            Bootstrap b = NewGame(LaterLaunch(), " My Game! ");
            Assert.Equal(GameState.Play, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Equal("My Game!", b.Game.ActiveGameModel.Name);
            Assert.Equal("My-Game-", b.Game.ActiveGameModel.FileName);
            Assert.Empty(b.Game.Bodies);
            Assert.False(NewGameSetupToPlayTransition.GameSetupSequenceActive);
            Assert.False(b.Panels.LoadingView.gameObject.activeSelf);
            Transform options = b.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content;
            Assert.Same(b.Resources.Prefabs.BodyPrefabs.FullList[0], options.GetChild(0).GetComponent<BodyOptionView>().Prefab);
            Assert.Equal(SimpleBody.BodySubType.Rocky, b.Game.BodyController.SelectedBody.SubType);
            Assert.Equal(0.5f, Time.timeScale);
        }

        [Fact]
        public void NewGameWithATakenNameGetsAFreeFileName()
        {
            Bootstrap b = LaterLaunch();
            File.WriteAllText(SavePath("Andromeda.json"), "{}");
            NewGame(b, "Andromeda");
            Assert.Equal("Andromeda", b.Game.ActiveGameModel.Name);
            Assert.StartsWith("Andromeda", b.Game.ActiveGameModel.FileName);
            Assert.NotEqual("Andromeda", b.Game.ActiveGameModel.FileName);
        }

        [Fact]
        public void NewGameRandomisesItsNameAndCancelReturnsToTheMainMenu()
        {
            Bootstrap b = LaterLaunch();
            b.MainMenu.MainMenuView.NewGameButton.onClick.Invoke();
            Engine.Step(30);
            Assert.Equal(GameState.NewGameSetup, (GameState)b.StateMachine.CurrentStateKey);
            b.Panels.NewGameView.NameInputField.text = "";
            b.Panels.NewGameView.RandomizeButton.onClick.Invoke();
            Assert.NotEqual("", b.Panels.NewGameView.NameInputField.text);
            b.Panels.NewGameView.CancelButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.MainMenu, (GameState)b.StateMachine.CurrentStateKey);
            Assert.False(b.Panels.NewGameView.gameObject.activeSelf);
            Assert.Null(b.Game.ActiveGameModel);
        }

        [Fact]
        public void PauseMenuResumesPlayAtTheSpeedBefore()
        {
            Bootstrap b = NewGame(LaterLaunch());
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.onClick.Invoke();
            Pause(b);
            Assert.Equal(GameState.PauseMenu, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(b.Input.Active);
            Assert.True(b.Panels.PauseMenuView.gameObject.activeSelf);
            b.Panels.PauseMenuView.ResumeButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.Play, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Equal(3f, Time.timeScale);
            Assert.True(b.Input.Active);
            Assert.False(b.Panels.PauseMenuView.gameObject.activeSelf);
        }

        [Fact]
        public void ClearUniverseEmptiesItOnlyAfterYes()
        {
            Bootstrap b = NewGame(LaterLaunch());
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            Pause(b);
            b.Panels.PauseMenuView.ClearUniverseButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Are you sure?", b.Panels.DialogBoxView.Title.text);
            b.Panels.DialogBoxView.CancelButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.PauseMenu, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Single(b.Game.Bodies);
            b.Panels.PauseMenuView.ClearUniverseButton.onClick.Invoke();
            Engine.Step(60);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.Play, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Empty(b.Game.Bodies);
            Assert.Equal(0, b.Game.Universe.childCount);
        }

        [Fact]
        public void ExitAsksToSaveWhenThereIsSomethingToSaveThenReturnsToTheMainMenu()
        {
            Bootstrap b = NewGame(LaterLaunch(), "Exit Test");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            Pause(b);
            b.Panels.PauseMenuView.ExitToMenuButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Save Game?", b.Panels.DialogBoxView.Title.text);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(120);
            Assert.Equal(GameState.MainMenu, (GameState)b.StateMachine.CurrentStateKey);
            Assert.True(b.MainMenu.gameObject.activeSelf);
            Assert.False(b.Game.gameObject.activeSelf);
            Assert.Equal(0, b.Game.Universe.childCount);
            Assert.True(File.Exists(SavePath("Exit-Test.json")));
        }

        [Fact]
        public void ExitWithAnEmptyUniverseGoesStraightToTheMainMenuUnsaved()
        {
            Bootstrap b = NewGame(LaterLaunch(), "Empty");
            Pause(b);
            b.Panels.PauseMenuView.ExitToMenuButton.onClick.Invoke();
            Engine.Step(120);
            Assert.Equal(GameState.MainMenu, (GameState)b.StateMachine.CurrentStateKey);
            Assert.False(b.Panels.DialogBoxView.gameObject.activeSelf);
            Assert.False(File.Exists(SavePath("Empty.json")));
        }

        [Fact]
        public void SaveWritesTheGameAndEveryBodyWithItsScreenshot()
        {
            Bootstrap b = EveryKind("Every Kind");
            Pause(b);
            b.Panels.PauseMenuView.SaveButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Saved", b.Panels.DialogBoxView.Title.text);

            Texture2D shot = new Texture2D(1, 1);
            Assert.True(shot.LoadImage(File.ReadAllBytes(SavePath("Screenshots/Every-Kind.png"))));
            Assert.Equal(740, shot.width);
            Assert.Equal(500, shot.height);
            JsonElement game = JsonDocument.Parse(File.ReadAllText(SavePath("Every-Kind.json"))).RootElement;
            Assert.Equal("Every Kind", game.GetProperty("Name").GetString());
            Assert.Equal(1, game.GetProperty("LifeInstances").GetInt32());
            Assert.Equal(b.Game.Camera.transform.position, Vector(game.GetProperty("CameraPosition")));
            JsonElement[] bodies = System.Linq.Enumerable.ToArray(game.GetProperty("Bodies").EnumerateArray());
            Assert.Equal(b.Game.Bodies.Count, bodies.Length);
            Assert.Equal(8, bodies.Length);
            foreach (SimpleBody body in b.Game.Bodies)
            {
                JsonElement saved = Array.Find(bodies, e => e.GetProperty("Name").GetString() == body.Name
                    && e.GetProperty("Type").GetString() == body.Type.ToString());
                Assert.Equal(body.SubType.ToString(), saved.GetProperty("SubType").GetString());
                Assert.Equal(body.Position, Vector(saved.GetProperty("Position")));
                Assert.Equal(body.Velocity, Vector(saved.GetProperty("Velocity")));
                Assert.Equal(body.Mass, saved.GetProperty("Mass").GetSingle());
                Assert.Equal(body.IsPositionLocked, saved.GetProperty("IsPositionLocked").GetBoolean());
                Assert.Equal(body.SpinSpeed, saved.GetProperty("SpinSpeed").GetSingle());
                Assert.Equal(body.RingColor != null, saved.TryGetProperty("RingColor", out _));
            }
            JsonElement rocky = Array.Find(bodies, e => e.GetProperty("Type").GetString() == "Planet");
            Assert.True(rocky.GetProperty("HasLife").GetBoolean());
            Assert.Equal("SingleCell", rocky.GetProperty("Life").GetProperty("Stage").GetString());
            Assert.Equal(Color.gray.r, rocky.GetProperty("Color")[1].GetProperty("r").GetSingle());
            Assert.Equal(Color.blue.b, rocky.GetProperty("RingColor")[1].GetProperty("b").GetSingle());
        }

        [Fact]
        public void LoadRestoresTheSavedUniverseEveryKindIncluded()
        {
            Bootstrap b = EveryKind("Round Trip");
            SaveAndExit(b);
            JsonElement[] saved = System.Linq.Enumerable.ToArray(JsonDocument.Parse(File.ReadAllText(SavePath("Round-Trip.json")))
                .RootElement.GetProperty("Bodies").EnumerateArray());

            OpenLoadMenu(b).GetChild(0).GetComponent<SavedGameView>().LoadButton.onClick.Invoke();
            Assert.True(Until(() => b.Game.Bodies.Count == saved.Length));
            Assert.Equal(GameState.Play, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Equal("Round Trip", b.Game.ActiveGameModel.Name);
            foreach (JsonElement e in saved)
            {
                SimpleBody body = b.Game.Bodies.Find(x => x.Name == e.GetProperty("Name").GetString() && x.Type.ToString() == e.GetProperty("Type").GetString());
                Assert.NotNull(body);
                Assert.Equal(e.GetProperty("SubType").GetString(), body.SubType.ToString());
                Assert.Equal(e.GetProperty("Mass").GetSingle(), body.Mass);
                Assert.Equal(e.GetProperty("IsPositionLocked").GetBoolean(), body.IsPositionLocked);
                Assert.Equal(e.GetProperty("SpinSpeed").GetSingle(), body.SpinSpeed);
                Assert.True((Vector(e.GetProperty("Position")) - body.Position).magnitude < 1f);
                Assert.Equal(e.TryGetProperty("RingColor", out _), body.RingColor != null && body.RingColor.Colors.Length == 2);
                Assert.Equal(b.Game.Universe, body.transform.parent);
            }
            SimpleBody planet = b.Game.Bodies.Find(x => x.Type == SimpleBody.BodyType.Planet);
            Assert.Equal(LifeStage.SingleCell, planet.GetComponent<PlanetLifeHandler>().Stage);
            Assert.Equal(Color.gray, ((ColoredBody)planet).Color.Colors[1]);
        }

        // A bundled example (the scene's text asset and screenshot): an unreadable body, then a holiday body as the
        // game writes bodies.
        private static ExampleSavedGame Example(Bootstrap b)
        {
            SimpleBody snowman = UnityEngine.Object.Instantiate(b.Resources.Prefabs.BodyPrefabs.ExtraSpecialBodies[0]).GetComponent<SimpleBody>();
            snowman.Position = new Vector3(10, 0, 0);
            string json = "{\"FileName\":\"Holiday\",\"Name\":\"Holiday\",\"CreatedAt\":1,\"CameraPosition\":{\"x\":0,\"y\":20,\"z\":-20},"
                + "\"CameraFocusPosition\":{\"x\":0,\"y\":0,\"z\":0},\"Bodies\":[{\"Type\":\"Comet\"}," + snowman.ToJSON() + "]}";
            UnityEngine.Object.Destroy(snowman.gameObject);
            return new ExampleSavedGame { File = new TextAsset(json), Screenshot = new Texture2D(8, 8) };
        }

        [Fact]
        public void LoadMenuListsSavesWithTheirScreenshotsOrABlankOneAndTheExamples()
        {
            Bootstrap b = NewGame(LaterLaunch(), "With Shot");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            SaveAndExit(b);
            NewGame(b, "Without Shot");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            SaveAndExit(b);
            File.Delete(SavePath("Screenshots/Without-Shot.png"));
            File.WriteAllText(SavePath("notes.txt"), "not a game");
            ExampleSavedGame example = Example(b);
            b.IO.ExampleSavedGames.Add(example);

            Transform saves = OpenLoadMenu(b);
            Assert.Equal(GameState.LoadGameMenu, (GameState)b.StateMachine.CurrentStateKey);
            Assert.Equal(2, saves.childCount);
            Assert.False(b.LoadGameMenu.NoSavedGames.activeSelf);
            SavedGameView with = saves.GetChild(0).GetComponent<SavedGameView>();
            SavedGameView without = saves.GetChild(1).GetComponent<SavedGameView>();
            Assert.Equal("With Shot", with.Title.text);
            Assert.Equal("Without Shot", without.Title.text);
            Texture2D saved = new Texture2D(1, 1);
            saved.LoadImage(File.ReadAllBytes(SavePath("Screenshots/With-Shot.png")));
            Assert.Equal(saved.GetPixel(10, 10), ((Texture2D)with.Screenshot.texture).GetPixel(10, 10));
            Texture2D blank = (Texture2D)without.Screenshot.texture;
            Assert.Equal(740, blank.width);
            Assert.Equal(new Texture2D(740, 500).GetPixel(10, 10), blank.GetPixel(10, 10));
            ExampleSavedGameView shown = b.LoadGameMenu.ExampleGamesScroller.ScrollRect.content.GetChild(0).GetComponent<ExampleSavedGameView>();
            Assert.Equal("Holiday", shown.Title.text);
            Assert.Same(example.Screenshot, shown.Screenshot.texture);
        }

        [Fact]
        public void AnExampleLoadsItsUniverseSkippingAnUnreadableBody()
        {
            Bootstrap b = LaterLaunch();
            b.IO.ExampleSavedGames.Add(Example(b));
            OpenLoadMenu(b);
            b.LoadGameMenu.ExamplesButton.onClick.Invoke();
            Assert.True(b.LoadGameMenu.Examples.activeSelf);
            Engine.Step();
            b.LoadGameMenu.ExampleGamesScroller.ScrollRect.content.GetChild(0).GetComponent<ExampleSavedGameView>().LoadButton.onClick.Invoke();
            Assert.True(Until(() => b.Game.Bodies.Count == 1));
            SimpleBody snowman = b.Game.Bodies[0];
            Assert.Equal(SimpleBody.BodyType.Other, snowman.Type);
            Assert.Equal("Snowman", snowman.Name);
            Assert.Equal(2f, snowman.Mass);
            Assert.Equal(new Vector3(10, 0, 0), snowman.Position);
            Assert.Equal("Holiday", b.Game.ActiveGameModel.Name);
            Assert.Equal(new Vector3(0, 20, -20), b.Game.Camera.transform.position);
        }

        [Fact]
        public void DeleteRemovesASavedGameOnlyAfterYes()
        {
            Bootstrap b = NewGame(LaterLaunch(), "Doomed");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            SaveAndExit(b);
            Transform saves = OpenLoadMenu(b);
            SavedGameView view = saves.GetChild(0).GetComponent<SavedGameView>();
            view.DeleteButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Delete Saved Game", b.Panels.DialogBoxView.Title.text);
            b.Panels.DialogBoxView.CancelButton.onClick.Invoke();
            Engine.Step(60);
            Assert.True(File.Exists(SavePath("Doomed.json")));
            Assert.Equal(1, saves.childCount);
            view.DeleteButton.onClick.Invoke();
            Engine.Step(60);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(60);
            Assert.False(File.Exists(SavePath("Doomed.json")));
            Assert.False(File.Exists(SavePath("Screenshots/Doomed.png")));
            Assert.Equal(0, saves.childCount);
            Assert.True(b.LoadGameMenu.NoSavedGames.activeSelf);
            Assert.Equal(GameState.LoadGameMenu, (GameState)b.StateMachine.CurrentStateKey);
        }

        [Fact]
        public void ScreenshotPausesTimeIsSharedAndCancelResumesTime()
        {
            Bootstrap b = NewGame(LaterLaunch());
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.ScreenshotButton.onClick.Invoke();
            Assert.Equal(0f, Time.timeScale);
            Engine.Step(120);
            ScreenshotShareView share = b.Panels.ScreenshotShareView;
            Assert.True(share.gameObject.activeSelf);
            Texture2D shot = (Texture2D)share.PreviewImage.texture;
            Assert.Equal(1024, shot.width);
            Assert.Equal(Screen.height * 1024 / Screen.width, shot.height);

            share.ShareButton.onClick.Invoke();
            Engine.Step(5);
            string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
            Assert.True(File.Exists(file));
            Assert.Contains("parse(file://" + Application.persistentDataPath + "/screenshot.png)", AndroidJavaObject.Requests);
            Assert.Contains(AndroidJavaObject.Requests, r => r.StartsWith("startActivity("));

            share.CancelButtton.onClick.Invoke();
            Engine.Step(60);
            Assert.False(share.gameObject.activeSelf);
            Assert.Equal(0.5f, Time.timeScale);
        }
    }
}
