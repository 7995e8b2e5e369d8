using System.IO;
using uk.co.brirodex.pocketuniverse;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the main scene the way the start does, in a data folder of its own.
    /// </summary>
    public static class Scene
    {
        /// <summary>A new data folder (a first launch), the main scene built and run for a few frames.</summary>
        /// <param name="sceneData">Sets what only the scene would hold (e.g. body prefabs) before activation.</param>
        public static Bootstrap Start(System.Action<Bootstrap> sceneData = null)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            return Restart(sceneData);
        }

        /// <summary>The main scene again on the same data folder, as on a later launch.</summary>
        public static Bootstrap Restart(System.Action<Bootstrap> sceneData = null)
        {
            Engine.Reset();
            DG.Tweening.DOTween.Clear();
            Bootstrap bootstrap = Program.BuildMainScene(sceneData);
            Engine.Step(5);
            return bootstrap;
        }

        /// <summary>Adds a body prefab of type T to the scene's FullList, as the scene would hold it.</summary>
        public static T AddBodyPrefab<T>(Bootstrap bootstrap) where T : Component
        {
            var prefabs = bootstrap.Resources.Prefabs.BodyPrefabs;
            T prefab = SceneBuilder.AddChild<T>(prefabs.transform);
            var list = new System.Collections.Generic.List<uk.co.brirodex.pocketuniverse.resources.prefabs.bodies.SimpleBodyPrefab>(prefabs.FullList);
            list.Add(prefab as uk.co.brirodex.pocketuniverse.resources.prefabs.bodies.SimpleBodyPrefab);
            prefabs.FullList = list.ToArray();
            return prefab;
        }
    }
}
