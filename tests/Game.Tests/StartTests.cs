using System;
using System.IO;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.lorririo.statemachine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartRunsBootstrapAwakeToItsEndAndEntersMainMenu()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            Bootstrap bootstrap;
            try { bootstrap = Scene.Start(); }
            finally { Console.SetOut(console); }
            Assert.DoesNotContain("Bootstrap.Awake", log.ToString());
            Assert.NotNull(bootstrap.Resources.Prefabs.BodyPrefabs.OrderedList);
            Assert.Equal(GameState.MainMenu, (GameState)bootstrap.StateMachine.CurrentStateKey);
        }

        [Fact]
        public void FirstLaunchIsRecordedForTheNextLaunch()
        {
            Assert.True(Scene.Start().MainMenu.MainMenuView.IsFirstLaunch);
            Assert.False(Scene.Restart().MainMenu.MainMenuView.IsFirstLaunch);
        }

        [Fact]
        public void StateMachineTakesBoundTransitionsRefusesOthersAndGoesBack()
        {
            StateMachineExample machine = new StateMachineExample();
            Assert.Equal("state2", machine.CurrentStateKey);
            Assert.True(machine.TransitionToState("state1"));
            Assert.False(machine.TransitionToState("state3"));
            Assert.Equal("state1", machine.CurrentStateKey);
            Assert.True(machine.TransitionBack());
            Assert.Equal("state2", machine.CurrentStateKey);
        }

        [Fact]
        public void PlanetGeneratedAsyncReachesItsCallbackAfterItsFramesAndItsTwinAtOnceIsAPlanetToo()
        {
            RockyPlanetBodyPrefab prefab = null;
            Scene.Start(b =>
            {
                b.Resources.Constants.DefaultRockyColors = new[] { new ColorArray { Colors = new[] { Color.white, Color.white } } };
                GameObject particles = b.Resources.Prefabs.BodyPrefabs.PlanetDestructionParticles;
                particles.AddComponent<ParticleSystem>();
                particles.AddComponent<DestructionParticleManipulator>();
                prefab = Scene.AddBodyPrefab<RockyPlanetBodyPrefab>(b);
                prefab.Mass = 10;
                prefab.Density = 1;
            });
            SimpleBody body = null;
            prefab.Generate(generated => body = generated);
            Assert.Null(body);
            Engine.Step(30);
            Assert.NotNull(body);
            Assert.Equal(SimpleBody.BodySubType.Rocky, body.SubType);
            Assert.NotNull(body.GetComponent<PlanetEventHandler>());
            SimpleBody twin = prefab.GenerateImmediately();
            Assert.Equal(SimpleBody.BodyType.Planet, twin.OrigionalBodyType);
            Assert.Equal(body.MinMass, twin.MinMass);
        }
    }
}
