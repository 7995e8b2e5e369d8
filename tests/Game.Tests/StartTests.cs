/*
 * Checks game startup and rocky planet generation through the Scene and Engine helpers: one test
 * starts the scene and inspects the bootstrap's prefabs and state, the other compares
 * callback-based generation, which finishes only after frames are stepped, with immediate
 * generation.
 */
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartRunsBootstrapAwakeToItsEndAndEntersMainMenu()
        {
            Bootstrap bootstrap = null;
            // Output captured during startup must not mention Bootstrap.Awake; bootstrap is set
            // inside the lambda so it can be inspected afterwards.
            Assert.DoesNotContain("Bootstrap.Awake", Scene.Output(() => bootstrap = Scene.Start()));
            Assert.NotNull(bootstrap.Resources.Prefabs.BodyPrefabs.OrderedList);
            Assert.Equal(GameState.MainMenu, (GameState)bootstrap.StateMachine.CurrentStateKey);
        }

        [Fact]
        public void PlanetGeneratedAsyncReachesItsCallbackAfterItsFramesAndItsTwinAtOnceIsAPlanetToo()
        {
            RockyPlanetBodyPrefab prefab = null;
            Scene.Start(b => prefab = Scene.Rocky(b, 10));
            SimpleBody body = null;
            prefab.Generate(generated => body = generated);
            // Null here shows the callback has not run yet; stepping 30 frames lets it fire.
            Assert.Null(body);
            Engine.Step(30);
            Assert.NotNull(body);
            Assert.Equal(SimpleBody.BodySubType.Rocky, body.SubType);
            Assert.NotNull(body.GetComponent<PlanetEventHandler>());
            SimpleBody twin = prefab.GenerateImmediately();
            Assert.Equal(SimpleBody.BodyType.Planet, twin.OrigionalBodyType);
            // Both bodies come from the same prefab, so their MinMass is expected to match.
            Assert.Equal(body.MinMass, twin.MinMass);
        }
    }
}
