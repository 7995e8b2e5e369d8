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
        public static Bootstrap Start()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            return Restart();
        }

        /// <summary>The main scene again on the same data folder, as on a later launch.</summary>
        public static Bootstrap Restart()
        {
            Engine.Reset();
            DG.Tweening.DOTween.Clear();
            Bootstrap bootstrap = Program.BuildMainScene();
            Engine.Step(5);
            return bootstrap;
        }
    }
}
