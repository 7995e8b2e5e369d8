using System.IO;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartEntersMainMenu()
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Bootstrap bootstrap = Program.BuildMainScene();
            Engine.Step(5);
            Assert.Equal(GameState.MainMenu, (GameState)bootstrap.StateMachine.CurrentStateKey);
        }
    }
}
