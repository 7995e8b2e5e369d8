using System;
using System.IO;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.graphicassetcreator;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the main scene the way the start does, with the start's scene content, in a data
    /// folder of its own.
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
            Bootstrap bootstrap = Program.BuildMainScene(sceneData);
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

        /// <summary>The start's body prefab of the given key, with the given mass and density.</summary>
        public static T Prefab<T>(Bootstrap b, UnlockableKey key, float mass, float density = 1) where T : SimpleBodyPrefab
        {
            T prefab = (T)Array.Find(b.Resources.Prefabs.BodyPrefabs.FullList, p => p.UnlockableKey == key);
            prefab.Mass = mass;
            prefab.Density = density;
            return prefab;
        }

        /// <summary>The scene's rocky planet prefab, of the given mass.</summary>
        public static RockyPlanetBodyPrefab Rocky(Bootstrap b, float mass)
        {
            return Prefab<RockyPlanetBodyPrefab>(b, UnlockableKey.RockyPlanet, mass);
        }

        /// <summary>The scene's yellow star prefab, of the given mass.</summary>
        public static StarBodyPrefab Star(Bootstrap b, float mass)
        {
            return Prefab<StarBodyPrefab>(b, UnlockableKey.YellowStar, mass);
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
    }
}
