using System;
using System.Collections.Generic;
using System.IO;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.graphicassetcreator;
using uk.co.brirodex.pocketuniverse.loadgamemenu.view;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.lorririo.components;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the main scene the way the start does, in a data folder of its own, with what the
    /// engine's scene and prefabs would hold beyond what the start sets.
    /// </summary>
    public static class Scene
    {
        /// <summary>A new data folder (a first launch), the main scene built and run for a few frames.</summary>
        /// <param name="sceneData">Sets what only this test's scene holds (e.g. body prefabs) before activation.</param>
        public static Bootstrap Start(Action<Bootstrap> sceneData = null)
        {
            NewDataFolder();
            return Restart(sceneData);
        }

        /// <summary>The main scene again on the same data folder, as on a later launch.</summary>
        public static Bootstrap Restart(Action<Bootstrap> sceneData = null)
        {
            Reset();
            Bootstrap bootstrap = Program.BuildMainScene(b => { Assets(b); if (sceneData != null) sceneData(b); });
            Engine.Step(5);
            return bootstrap;
        }

        /// <summary>A later launch: a first one (which opens the tutorial on a new game), then the main scene again.</summary>
        public static Bootstrap Later(Action<Bootstrap> sceneData = null)
        {
            Start(sceneData);
            return Restart(sceneData);
        }

        /// <summary>The main menu's new game, named if a name is given, confirmed, stepped until its setup sequence is over.</summary>
        public static Bootstrap NewGame(Bootstrap b, string name = null)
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

        /// <summary>The graphic asset creator's scene as the start builds it, in a new data folder.</summary>
        public static GraphicAssetCreatorController Creator(Action<GraphicAssetCreatorController> sceneData = null)
        {
            NewDataFolder();
            Reset();
            GraphicAssetCreatorController creator = Program.BuildCreatorScene(sceneData);
            Engine.Step(5);
            return creator;
        }

        private static void NewDataFolder()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        }

        /// <summary>A new program: no objects, tweens or setup sequence left from the last one.</summary>
        public static void Reset()
        {
            Engine.Reset();
            DG.Tweening.DOTween.Clear();
            NewGameSetupToPlayTransition.GameSetupSequenceActive = false;
        }

        /// <summary>Start, then a new game loaded as the new game screen loads it, stepped until its setup sequence is over.</summary>
        public static Bootstrap Play(Action<Bootstrap> sceneData = null)
        {
            Bootstrap b = Start(sceneData);
            b.Game.LoadGame(new GameModel("Test"));
            Until(() => !NewGameSetupToPlayTransition.GameSetupSequenceActive);
            Engine.Step();
            return b;
        }

        /// <summary>Steps frames until the condition holds, for at most the given frames; whether it holds.</summary>
        public static bool Until(Func<bool> condition, int frames = 900)
        {
            for (int i = 0; i < frames && !condition(); i++) Engine.Step();
            return condition();
        }

        /// <summary>The state the game's state machine is in.</summary>
        public static GameState State(Bootstrap b)
        {
            return (GameState)b.StateMachine.CurrentStateKey;
        }

        /// <summary>A body prefab of type T added to the scene's FullList, with its serialized values.</summary>
        public static T Prefab<T>(Bootstrap b, UnlockableKey key, float mass, float density = 1, SimpleBody.BodyType type = SimpleBody.BodyType.Planet,
            SimpleBody.BodySubType subType = SimpleBody.BodySubType.None) where T : SimpleBodyPrefab
        {
            BodyPrefabsContainer prefabs = b.Resources.Prefabs.BodyPrefabs;
            T prefab = SceneBuilder.AddChild<T>(prefabs.transform);
            prefabs.FullList = new List<SimpleBodyPrefab>(prefabs.FullList) { prefab }.ToArray();
            prefab.UnlockableKey = key;
            prefab.Mass = mass;
            prefab.Density = density;
            prefab.Type = type;
            prefab.SubType = subType;
            return prefab;
        }

        /// <summary>The scene's rocky planet prefab, of the given mass.</summary>
        public static RockyPlanetBodyPrefab Rocky(Bootstrap b, float mass)
        {
            return Prefab<RockyPlanetBodyPrefab>(b, UnlockableKey.RockyPlanet, mass, 1, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Rocky);
        }

        /// <summary>The scene's yellow star prefab, of the given mass.</summary>
        public static StarBodyPrefab Star(Bootstrap b, float mass)
        {
            return Prefab<StarBodyPrefab>(b, UnlockableKey.YellowStar, mass, 1, SimpleBody.BodyType.Star, SimpleBody.BodySubType.YellowStar);
        }

        /// <summary>What the program prints while the action runs (logs, opened URLs).</summary>
        public static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        /// <summary>Puts a body into the universe as the game's launch does (sized, placed, listed, launched).</summary>
        public static SimpleBody Launch(SimpleBody body, Vector3 position, Vector3 velocity = default(Vector3))
        {
            GameController game = Bootstrap.GetInstance().Game;
            body.transform.SetParent(game.Universe);
            body.AppearanceController.CalculateSize();
            body.transform.position = position;
            body.Position = position;
            body.Velocity = velocity;
            body.gameObject.SetLayerRecursively("Default");
            game.Bodies.Add(body);
            body.OnLaunch();
            return body;
        }

        private static GameObject assets;

        // A prefab asset under the inactive assets holder, so it never runs itself but its clones do,
        // its serialized fields filled as the scene file would fill them.
        private static T Asset<T>(params Type[] components) where T : Component
        {
            T c = SceneBuilder.AddChild<T>(assets.transform);
            foreach (Type t in components) c.gameObject.AddComponent(t);
            if (c.GetComponent<SphereCollider>() != null) c.GetComponent<SphereCollider>().isTrigger = true;
            return c;
        }

        // A UI prefab asset with parts of its own, under a holder of its own.
        private static GameObject UI<T>(params Type[] components) where T : Component
        {
            GameObject holder = new GameObject(typeof(T).Name + "Asset");
            holder.SetActive(false);
            GameObject go = SceneBuilder.AddChild<T>(holder.transform).gameObject;
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Palettes, one ColorArray for each set of colours.</summary>
        public static ColorArray[] Colors(params Color[][] options)
        {
            return Array.ConvertAll(options, o => new ColorArray { Colors = o });
        }

        /// <summary>
        /// What the engine's scene and prefabs hold beyond what the start sets: the game's camera, the
        /// physics layers, palettes, body models and effects, UI prefabs, the picker's cameras and extra
        /// bodies, the edit and move controls and the settings sliders' ranges.
        /// </summary>
        public static void Assets(Bootstrap b)
        {
            assets = new GameObject("Assets");
            assets.SetActive(false);
            GameController game = b.Game;
            BodySelectionView picker = game.HeadsUpDisplay.BodySelectionView;

            // Palettes, two of each (the ring picker's first is "no ring"), and the lists built from them.
            Color[] gray = { Color.white, Color.gray }, red = { Color.red, Color.gray }, green = { Color.green, Color.gray };
            ConstantsContainer c = b.Resources.Constants;
            c.DefaultMoonColors = c.DefaultRockyColors = c.DefaultDesertColors = c.DefaultOceanColors = Colors(gray, red);
            c.DefaultTerraColors = c.DefaultSwampColors = c.DefaultTundraColors = c.DefaultAlienColors = Colors(green, gray);
            c.DefaultGasGiantColors = Colors(new[] { Color.blue, Color.blue }, gray);
            c.DefaultYellowStarColors = c.DefaultRedGiantColors = c.DefaultBlueGiantColors = c.DefaultWhiteDwarfColors = Colors(new[] { Color.yellow, Color.white });
            c.DefaultRingColors = Colors(new Color[0], new[] { Color.red, Color.blue });
            c.StarTemperatureFromMassMultiplier = 1f;
            // Serialized too: the backdrop is built when the main menu is enabled, which may come before these containers' Awake.
            c.AllDefaultStarColors = c.DefaultYellowStarColors;
            b.Resources.Textures.AllPlanetTextures = new List<Texture2D>(b.Resources.Textures.Terrestrial);

            BodyPrefabsContainer p = b.Resources.Prefabs.BodyPrefabs;
            p.PlanetDestructionParticles = Asset<ParticleSystem>().gameObject;
            p.GasGiantDestructionParticles = Asset<ParticleSystem>().gameObject;
            p.SatelliteDestructionParticles = Asset<ParticleSystem>().gameObject;
            p.SparkleParticles = Asset<ParticleSystem>().gameObject;
            p.ChristmasParticles = Asset<ParticleSystem>().gameObject;
            p.Trail = Asset<TrailRenderer>().gameObject;
            p.Ring = Asset<Ring>(typeof(ParticleSystem), typeof(MeshRenderer)).gameObject;
            p.RocheHandler = Asset<RocheLimitHandler>(typeof(SphereCollider)).gameObject;
            p.RocheHandler.GetComponent<SphereCollider>().radius = 1.5f;
            p.Nebula = Asset<Nebula>(typeof(SphereCollider)).gameObject;
            p.Nebula.GetComponent<SphereCollider>().radius = 4f;
            ParticleSystem.MainModule cloud = p.Nebula.GetComponent<ParticleSystem>().main;
            cloud.startLifetime = 60f;
            p.Nebula.GetComponent<ParticleSystem>().Emit(100);
            p.GoldilocksZoneVisualizer = Asset<GoldilocksZoneVisualizer>(typeof(MeshRenderer)).gameObject;
            b.Resources.Prefabs.HeatRayVisualizer = Asset<HeatRayVisualizer>().gameObject;
            b.Resources.Prefabs.ColdRayVisualizer = Asset<HeatRayVisualizer>().gameObject;

            MeteorAppearanceController meteor = Asset<MeteorAppearanceController>(typeof(MeteorBody), typeof(StandardDestructionHandler), typeof(BodySpin), typeof(SphereCollider), typeof(MeshRenderer));
            meteor.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Meteor")) };
            p.RockMeteorBodyModels = p.IceMeteorBodyModels = new[] { meteor.gameObject };
            StarAppearanceController star = Asset<StarAppearanceController>(typeof(StarBody), typeof(BodySpin), typeof(SphereCollider));
            star.MeshRenderer.sharedMaterials = new[] { new Material(Shader.Find("Star")), new Material(Shader.Find("Glow")) };
            p.StarBodyModels = new[] { star.gameObject };
            BlackHoleAppearanceController hole = Asset<BlackHoleAppearanceController>(typeof(SimpleBody), typeof(BodySpin), typeof(SphereCollider));
            hole.GetComponent<SimpleBody>().Type = SimpleBody.BodyType.BlackHole;
            p.BlackHole = hole.gameObject;
            p.WormHole = Asset<WormHoleAppearanceController>(typeof(WormholeBody), typeof(SphereCollider)).gameObject;
            SatelliteAppearanceController satellite = Asset<SatelliteAppearanceController>(typeof(SimpleBody), typeof(BodySpin), typeof(SphereCollider), typeof(TrailRenderer), typeof(SatelliteHandler));
            satellite.GetComponent<SimpleBody>().Type = SimpleBody.BodyType.Satellite;
            p.Satellites = new[] { satellite.gameObject, satellite.gameObject };
            ExtraBodyHandler snowman = Asset<ExtraBodyHandler>(typeof(SimpleBody), typeof(SatelliteAppearanceController), typeof(BodySpin), typeof(SphereCollider));
            snowman.Type = SimpleBody.BodyType.Other;
            snowman.Name = "Snowman";
            snowman.Mass = 2;
            snowman.ExtraSpecialBodyIndex = 1;
            p.ExtraSpecialBodies = new[] { snowman.gameObject };
            ExtraBodyHandler earth = Asset<ExtraBodyHandler>(typeof(SphereCollider), typeof(MeshRenderer), typeof(MeshFilter), typeof(BodySpin), typeof(BodyTrail), typeof(BodyNameOverlay));
            earth.Name = "Earth";
            earth.Type = SimpleBody.BodyType.Planet;
            earth.SubType = SimpleBody.BodySubType.Rocky;
            earth.Mass = earth.Density = 1;
            earth.Colors = Colors(new[] { Color.blue, Color.green });

            UIPrefabsContainer ui = b.Resources.Prefabs.UIPrefabs;
            ui.BodySelectionOption = UI<BodyOptionView>();
            ui.SavedGameView = UI<SavedGameView>();
            ui.ExampleSavedGameView = UI<ExampleSavedGameView>();
            ui.JournalEntry = UI<JournalEntryView>();
            ui.Achievement = UI<AchievementView>(typeof(CanvasGroup));
            ui.Notification = UI<NotificationView>(typeof(CanvasGroup));
            ui.MassSliderContainer = UI<MassSliderContainerView>();
            ui.IntegerSpinnerContainer = UI<IntegerSpinnerContainerView>();
            ui.MultiColorSpinnerContainer = UI<MultiColorSpinnerContainerView>();
            ui.MultiColorSpinnerContainer.GetComponent<MultiColorSpinnerContainerView>().Spinner.Template.AddComponent<UnityEngine.UI.Image>();
            ui.PositionLockedSwitchContainer = UI<PositionLockedSwitchContainer>();
            ui.RepulsiveGravitySwitchContainer = UI<PositionLockedSwitchContainer>();
            ui.SpinSpeedSliderContainer = UI<SpinSpeedSliderContainerView>();
            ui.ShowHabitableZoneContainer = UI<ShowHabitableZoneContainerView>();
            ui.RingSpinnerContainer = UI<RingSpinnerContainerView>();

            // The picker's preview cameras, and its two extra-body grids: Earth in ours, the snowman in the holiday one.
            var cm = picker.CameraManager;
            cm.RenderTextures = new[] { new RenderTexture(64, 64, 24), new RenderTexture(64, 64, 24), new RenderTexture(64, 64, 24) };
            cm.Cameras = new[] { SceneBuilder.AddChild<Camera>(cm.transform), SceneBuilder.AddChild<Camera>(cm.transform), SceneBuilder.AddChild<Camera>(cm.transform) };
            ExtraBodyOptionView earthOption = SceneBuilder.AddChild<ExtraBodyOptionView>(picker.ExtraBodiesView.Grid.transform);
            earthOption.UnlockableKey = UnlockableKey.Earth;
            earthOption.Prefab = earth.gameObject;
            picker.ExtraBodiesView.Bodies = new[] { earthOption };
            p.ExtraBodyList.Add(earthOption);
            ExtraBodyOptionView snowmanOption = SceneBuilder.AddChild<ExtraBodyOptionView>(picker.ExtraSpecialBodiesView.Grid.transform);
            snowmanOption.Prefab = snowman.gameObject;
            picker.ExtraSpecialBodiesView.Bodies = new[] { snowmanOption };

            // The camera's zoom range, the edit view's arrows cycling the bodies, the move handles touchable.
            game.CameraController.MaximumRadius = 1000;
            EditModeView edit = game.HeadsUpDisplay.EditModeView;
            edit.NextButton.onClick.AddListener(edit.CycleNextBody);
            edit.PreviousButton.onClick.AddListener(edit.CyclePreviousBody);
            edit.AttributesScroller.content.gameObject.AddComponent<MultiLayoutParent>();
            game.HeadsUpDisplay.MoveModeController.MoveButton.gameObject.AddComponent<SphereCollider>();
            game.HeadsUpDisplay.MoveModeController.VelocityButton.gameObject.AddComponent<SphereCollider>();

            // The settings sliders' ranges.
            var settings = b.Panels.SettingsMenuView;
            settings.SensitivitySlider.minValue = 0.1f;
            settings.SensitivitySlider.maxValue = 2f;
            settings.SensitivitySlider.value = 1f;
            settings.PlanetSizeSlider.minValue = 1f;
            settings.PlanetSizeSlider.maxValue = 10f;
        }
    }
}
