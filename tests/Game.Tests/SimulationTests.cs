/*
 * Checks the game's simulation end to end: gravity and orbits, locked and repulsive bodies, the
 * octree's forces and heat against a direct sum, temperatures, the predicted launch path, time
 * speed buttons, removal of far bodies and clearing the universe. Each test calls StartGame first,
 * which fills the shared fields with a freshly played game. Bodies then go in through the
 * BodyController in the player's order (pick, position, initiate, velocity, launch). The test
 * steps Engine frames and reads positions, velocities and temperatures back.
 */
using System.Collections.Generic;
using System.Reflection;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.game.physics;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

namespace Game.Tests
{
    public class SimulationTests
    {
        /// <summary>
        /// Null until StartGame runs; every test calls it before touching these.
        /// </summary>
        private Bootstrap bootstrap;
        private GameController game;
        /// <summary>
        /// These are the scene's own prefab objects; Scene.Prefab writes the mass into them and
        /// resets density to 1, so they are mutated rather than copied.
        /// </summary>
        private RockyPlanetBodyPrefab planetPrefab;
        private StarBodyPrefab starPrefab;

        // A new game in play, with a rocky planet (mass 10, size about 2) and a yellow star (mass
        // 3000, size about 13) among the body prefabs, heat on, at time speed 1.
        private void StartGame()
        {
            bootstrap = Scene.Play(b =>
            {
                // Runs inside the scene-data callback, before activation, so the constant and the
                // switch default are in place when the scene's components first read them.
                b.Resources.Constants.StarTemperatureFromMassMultiplier = 100;
                // With this default the settings report temperature as enabled, which the warming
                // test asserts.
                b.Panels.SettingsMenuView.HeatEnabledSwitch.DefaultValue = true;
                planetPrefab = Scene.Rocky(b, 10);
                starPrefab = Scene.Star(b, 3000);
            });
            game = bootstrap.Game;
            // Button 2 is speed 1 (see the speeds table in the time speed test), so one step
            // advances the simulation by exactly Time.fixedDeltaTime.
            game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed2Button.onClick.Invoke();
        }

        // Picks the prefab's row in the body picker, as its select button does.
        private void Pick(SimpleBodyPrefab prefab)
        {
            // The picker row is chosen by the option view's place among its siblings, so the
            // prefab is found through its position in the hierarchy.
            game.BodyController.Initialize(prefab.BodyOptionView.transform.GetSiblingIndex());
        }

        // Picks the prefab unless it is picked, then places and launches its body as the player's drag does.
        private SimpleBody Launch(SimpleBodyPrefab prefab, Vector3 position, Vector3 velocity)
        {
            BodyController controller = game.BodyController;
            // Picking again is skipped when the configured prefab already matches, so consecutive
            // launches of one prefab reuse the selection.
            if (game.HeadsUpDisplay.BodySelectionView.BodyConfigView.BodyPrefab != prefab) Pick(prefab);
            // Position must be set before InitiateBodyLaunch and velocity after it, matching a
            // drag that first places and then aims.
            controller.LaunchPosition = position;
            controller.InitiateBodyLaunch();
            controller.LaunchVelocity = velocity;
            // The body is read before LaunchBody so the returned reference is the one being
            // launched.
            SimpleBody body = controller.SelectedBody;
            controller.LaunchBody();
            return body;
        }

        // A star at the origin, a planet at `near`, one at `far`, and 97 more planets in a grid
        // around (-300, 50, 40): 100 bodies, so the octree is used.
        private List<SimpleBody> LaunchHundred(Vector3 near, Vector3 far)
        {
            List<SimpleBody> bodies = new List<SimpleBody>();
            bodies.Add(Launch(starPrefab, Vector3.zero, Vector3.zero));
            bodies.Add(Launch(planetPrefab, near, Vector3.zero));
            bodies.Add(Launch(planetPrefab, far, Vector3.zero));
            for (int i = 0; i < 97; i++)
                bodies.Add(Launch(planetPrefab, new Vector3(-350 + 25 * (i % 5), 25 * (i / 5 % 5), 25 * (i / 25)), Vector3.zero));
            // Ties the count to the threshold constant, so a changed threshold fails here instead
            // of quietly testing the direct path.
            Assert.Equal(PhysicsController.MaxBodiesForSimpleForceCalculation, game.Bodies.Count);
            return bodies;
        }

        // The direct sum of the pulls on a, and the sum of their sizes.
        private Vector3 DirectForce(SimpleBody a, List<SimpleBody> bodies, out float size)
        {
            Vector3 force = Vector3.zero;
            size = 0;
            foreach (SimpleBody b in bodies)
                if (b != a)
                {
                    // The sign flip mirrors a repulsive body, and each pull's magnitude adds to
                    // size, a scale for the tolerance even where pulls cancel.
                    Vector3 pull = (a.IsRepulsiveGravity ? -1f : 1f) * game.Physics.CalculateGravitationalForce(a.Mass, a.Position, b.Mass, b.Position);
                    force += pull;
                    size += pull.magnitude;
                }
            return force;
        }

        internal static VectorLine PredictedPath(GameController game)
        {
            // Reads PathPredictor's private "curve" field; it is null while no path is drawn, as
            // the observation test relies on.
            return (VectorLine)typeof(PathPredictor).GetField("curve", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Physics.PathPredictor);
        }

        [Fact]
        public void PlanetLaunchedAtOrbitVelocityOrbitsTheStar()
        {
            StartGame();
            SimpleBody star = Launch(starPrefab, Vector3.zero, Vector3.zero);
            Vector3 start = new Vector3(100, 0, 0);
            // CalculateOrbitVelocity gives the launch velocity for a circular orbit around the
            // star at this point.
            SimpleBody planet = Launch(planetPrefab, start, bootstrap.Input.CalculateOrbitVelocity(star, start));

            // A circular orbit of radius 100 around mass 3000 takes 2π·100/√30 ≈ 115 s: a
            // quarter is about 1720 steps of 1/60 s.
            Engine.Step(1720);

            // Still two bodies, so the planet neither merged with the star nor was removed.
            Assert.Equal(2, game.Bodies.Count);
            Vector3 offset = planet.Position - star.Position;
            // The radius stays within 5% of 100 and the angle near 90°, a quarter turn.
            Assert.InRange(offset.magnitude, 95f, 105f);
            Assert.InRange(Vector3.Angle(start, offset), 80f, 100f);
        }

        [Fact]
        public void LockedBodyStaysRepulsiveBodyIsPushedAwayOthersFall()
        {
            StartGame();
            SimpleBody star = Launch(starPrefab, Vector3.zero, Vector3.zero);
            // Locked after the launch; the exact equality below checks it does not move at all
            // despite the planets' pulls.
            star.IsPositionLocked = true;
            SimpleBody falling = Launch(planetPrefab, new Vector3(60, 0, 0), Vector3.zero);
            SimpleBody pushed = Launch(planetPrefab, new Vector3(0, 0, 60), Vector3.zero);
            pushed.IsRepulsiveGravity = true;

            // 120 steps at speed 1 are 2 s of simulation.
            Engine.Step(120);

            Assert.Equal(Vector3.zero, star.Position);
            Assert.True(falling.Position.x < 59f);
            Assert.True(pushed.Position.z > 61f);
        }

        [Fact]
        public void FromAHundredBodiesTheOctreeGivesForcesCloseToTheDirectSum()
        {
            StartGame();
            // near is 30 from the star and far is 3000 away, giving very different pull sizes.
            List<SimpleBody> bodies = LaunchHundred(new Vector3(30, 0, 0), new Vector3(3000, 0, 0));
            // Expected forces are taken while every body is still at rest, before any step moves
            // them.
            Dictionary<SimpleBody, Vector3> expected = new Dictionary<SimpleBody, Vector3>();
            Dictionary<SimpleBody, float> size = new Dictionary<SimpleBody, float>();
            foreach (SimpleBody body in bodies)
            {
                float pulls;
                expected[body] = DirectForce(body, bodies, out pulls);
                size[body] = pulls;
            }

            Engine.Step();

            foreach (SimpleBody body in bodies)
            {
                // Bodies start at rest: one step gives v = F / m · Δt · time scale.
                Vector3 force = body.Velocity * body.Mass / (Time.fixedDeltaTime * Time.timeScale);
                // The 2% is of the summed pull magnitudes, not of the net force, which can nearly
                // cancel and would make a relative check meaningless.
                Assert.True((force - expected[body]).magnitude <= 0.02f * size[body],
                    body.Position + ": " + force + " vs " + expected[body] + " of " + size[body]);
            }
        }

        [Fact]
        public void LockedBodyPilesUpNoForceOnTheOctreePath()
        {
            StartGame();
            List<SimpleBody> bodies = LaunchHundred(new Vector3(30, 0, 0), new Vector3(3000, 0, 0));
            // bodies[1] is the near planet at (30, 0, 0), pulled hard by the star.
            SimpleBody locked = bodies[1];
            locked.IsPositionLocked = true;
            // A minute held locked; if force built up during the lock, the first free step would
            // show it in the velocity.
            Engine.Step(60);

            locked.IsPositionLocked = false;
            float pulls;
            // From rest, one free step should give v = F / m · Δt · time scale, with F the direct
            // sum at the current positions.
            Vector3 oneStep = DirectForce(locked, bodies, out pulls) / locked.Mass * Time.fixedDeltaTime * Time.timeScale;
            Engine.Step();

            // Checked on x to two places, the axis of the star's pull.
            Assert.Equal(oneStep.x, locked.Velocity.x, 2);
        }

        [Fact]
        public void BodyNearTheStarWarmsAndOneFarAwayCools()
        {
            StartGame();
            Assert.True(bootstrap.Settings.TemperatureEnabled);
            // The star is locked so it stays at the origin while the planets are heated.
            Launch(starPrefab, Vector3.zero, Vector3.zero).IsPositionLocked = true;
            SimpleBody near = Launch(planetPrefab, new Vector3(30, 0, 0), Vector3.zero);
            SimpleBody far = Launch(planetPrefab, new Vector3(3000, 0, 0), Vector3.zero);
            float nearBefore = near.Temperature, farBefore = far.Temperature;

            Engine.Step(10);

            // The near planet must gain more than 100 degrees in ten steps; the far one must lose
            // some.
            Assert.True(near.Temperature > nearBefore + 100);
            Assert.True(far.Temperature < farBefore);
        }

        [Fact]
        public void OctreeHeatMatchesTheDirectSum()
        {
            StartGame();
            List<SimpleBody> bodies = LaunchHundred(new Vector3(30, 0, 0), new Vector3(3000, 0, 0));
            // Locking every body keeps positions fixed between computing the expected values and
            // the update.
            foreach (SimpleBody body in bodies)
                body.IsPositionLocked = true;
            Dictionary<SimpleBody, float> expected = new Dictionary<SimpleBody, float>();
            foreach (SimpleBody a in bodies)
            {
                float heat = -500;
                foreach (SimpleBody b in bodies)
                    if (b != a)
                        heat += game.Physics.CalculateHeat(a, b.Temperature * (b.Mass / 10000f), b.Position);
                float gap = heat - a.Temperature;
                // The temperature moves half the gap when warming and 5% when cooling; e.g. at 0
                // with heat 200 the gap is 200 and 100 is expected.
                expected[a] = a.Temperature + gap * (gap > 0 ? 0.5f : 0.05f);
            }

            // The temperatures are updated once every 1/10 s of fixed steps.
            Engine.Step(7);

            // Only planets are compared, within one degree of the direct-sum value.
            foreach (SimpleBody body in bodies)
                if (body.Type == SimpleBody.BodyType.Planet)
                    Assert.InRange(body.Temperature, expected[body] - 1f, expected[body] + 1f);
        }

        [Fact]
        public void PaintedMeteorsAtZeroDegreesAndAStarKeepNumberedTemperaturesOnTheOctreePath()
        {
            StartGame();
            // The meteor prefab is found by its type, not by an unlockable key.
            SimpleBodyPrefab meteors = System.Array.Find(bootstrap.Resources.Prefabs.BodyPrefabs.FullList, p => p is RockMeteorBodyPrefab);
            List<SimpleBody> bodies = new List<SimpleBody>();
            // 150 meteors in rows of ten, spaced 3 apart from x = 30 and z = 0, well past the
            // octree threshold.
            for (int i = 0; i < 150; i++)
                bodies.Add(Launch(meteors, new Vector3(30 + 3 * (i % 10), 0, 3 * (i / 10)), Vector3.zero));
            // Meteors start at zero degrees; the star comes after, so the update must heat bodies
            // whose temperatures were zero.
            Assert.Equal(0f, bodies[0].Temperature);
            Launch(starPrefab, Vector3.zero, Vector3.zero);

            Engine.Step(7);

            // Every meteor's temperature must stay a number after the update, and the first must
            // have warmed.
            Assert.All(bodies, m => Assert.False(float.IsNaN(m.Temperature)));
            Assert.True(bodies[0].Temperature > 0f);
        }

        [Fact]
        public void NodeCentreOfHeatLiesBetweenItsBodies()
        {
            StartGame();
            // Generated but not launched, so they are positioned by hand and fed straight into a
            // standalone octree.
            SimpleBody a = planetPrefab.GenerateImmediately(), b = planetPrefab.GenerateImmediately();
            a.Position = new Vector3(2, 0, 0);
            b.Position = new Vector3(4, 0, 0);
            a.Temperature = 100;
            b.Temperature = 300;
            Octree<PocketUniverseOctreeData> octree = new Octree<PocketUniverseOctreeData>(16);
            // A cube from -10 to 10 holds both bodies at x = 2 and x = 4.
            octree.SetRegion(new OctreeRegion(Vector3.one * -10, Vector3.one * 10));
            octree.RegisterElement(a);
            octree.RegisterElement(b);

            PocketUniverseOctreeData data = octree.Root.Data;
            // Heat is the mean, (100 + 300) / 2 = 200, and the centre is temperature-weighted:
            // (2·100 + 4·300) / 400 = 3.5.
            Assert.Equal(200f, data.Heat, 3);
            Assert.Equal(3.5f, data.CenterOfHeat.x, 3);
        }

        [Fact]
        public void PredictedPathBendsTowardTheStarAndStopsAtContact()
        {
            StartGame();
            Launch(starPrefab, Vector3.zero, Vector3.zero);
            BodyController controller = game.BodyController;
            Pick(planetPrefab);
            controller.LaunchPosition = new Vector3(100, 0, 0);
            controller.InitiateBodyLaunch();

            controller.LaunchVelocity = new Vector3(0, 0, 3);
            // Setting LaunchVelocity redraws the path, which is then read through reflection.
            List<Vector3> passing = PredictedPath(game).points3;
            // One point per iteration plus the start, so nothing cut this path short.
            Assert.Equal(game.Physics.PathPredictor.Iterations + 1, passing.Count);
            // By point 20 the x has dropped below 95, so the path bends toward the star.
            Assert.True(passing[20].x < 95f);

            controller.LaunchVelocity = new Vector3(-10, 0, 0);
            List<Vector3> falling = PredictedPath(game).points3;
            // A path straight at the star stops early, its last point within the star's radius
            // (size about 13.1, halved) plus one unit.
            Assert.True(falling.Count < 20);
            Assert.True(falling[falling.Count - 1].magnitude < 13.1f / 2 + 1f);
        }

        [Fact]
        public void ObservationModeTurnsThePathOff()
        {
            StartGame();
            Launch(starPrefab, Vector3.zero, Vector3.zero);
            BodyController controller = game.BodyController;
            Button observation = game.HeadsUpDisplay.HeadsUpDisplayView.ObservationModeButton;

            // Observation mode is switched on before picking, so no path is drawn for this aim.
            observation.onClick.Invoke();
            Pick(planetPrefab);
            controller.LaunchPosition = new Vector3(100, 0, 0);
            controller.LaunchVelocity = new Vector3(0, 0, 3);
            Assert.Null(PredictedPath(game));

            observation.onClick.Invoke();
            // A new velocity after leaving observation mode makes the path draw again.
            controller.LaunchVelocity = new Vector3(0, 0, 4);
            Assert.NotNull(PredictedPath(game));
        }

        [Fact]
        public void TimeSpeedButtonsSetTheirSpeedAndAPauseGivesItBack()
        {
            StartGame();
            HeadsUpDisplayView hud = game.HeadsUpDisplay.HeadsUpDisplayView;
            Button[] buttons = { hud.TimeSpeed0Button, hud.TimeSpeed1Button, hud.TimeSpeed2Button, hud.TimeSpeed3Button };
            // Parallel to buttons: button i sets speeds[i].
            float[] speeds = { 0, 0.5f, 1, 3 };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].onClick.Invoke();
                Assert.Equal(speeds[i], Time.timeScale);
                for (int j = 0; j < buttons.Length; j++)
                    Assert.Equal(i != j, buttons[j].interactable);
            }
            SimpleBody planet = Launch(planetPrefab, new Vector3(50, 0, 0), new Vector3(0, 0, 1));

            // Time stands still while the player aims a new body, and the drag's cancel gives the
            // speed back.
            Pick(planetPrefab);
            // Starting an aim pauses time; the 30 steps check the moving planet stays put.
            game.BodyController.InitiateBodyLaunch();
            Vector3 paused = planet.Position;
            Engine.Step(30);
            Assert.True(game.Physics.IsTimePaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(paused, planet.Position);

            game.BodyController.CancelBodyLaunch();
            Engine.Step(30);
            Assert.False(game.Physics.IsTimePaused);
            // Cancelling restores the last chosen speed, 3 from the loop, with its button still
            // disabled.
            Assert.Equal(3f, Time.timeScale);
            Assert.False(hud.TimeSpeed3Button.interactable);
            Assert.NotEqual(paused, planet.Position);

            // A speed pressed while the aim holds time ends that pause, so the pause menu stops time again.
            Pick(planetPrefab);
            game.BodyController.InitiateBodyLaunch();
            // The speed press ends the aim's pause, so the pause menu's own pause takes effect and
            // time stops.
            hud.TimeSpeed2Button.onClick.Invoke();
            hud.PauseMenuButton.onClick.Invoke();
            Engine.Step(30);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void BodyFarFromTheCameraIsCleanedAway()
        {
            StartGame();
            SimpleBody near = Launch(planetPrefab, new Vector3(50, 0, 0), Vector3.zero);
            // Both bodies are placed along z from the camera's position, beyond the distance at
            // which the check removes them.
            SimpleBody far = Launch(planetPrefab, game.Camera.transform.position + new Vector3(0, 0, 20100), Vector3.zero);
            SimpleBody farther = Launch(planetPrefab, game.Camera.transform.position + new Vector3(0, 0, 30000), Vector3.zero);

            // The check runs every 5 s of unscaled time; a body's object goes when its debris has aged away.
            Engine.Step(320);

            // Only the near body is still listed after the check.
            Assert.Equal(new[] { near }, game.Bodies);
            // A destroyed Unity object compares equal to null, so this waits until both objects
            // are really gone.
            Assert.True(Scene.Until(() => far == null && farther == null));
        }

        [Fact]
        public void ClearingTheUniverseEmptiesItAndTheFallbackLightIsOnOnlyWithoutAStar()
        {
            StartGame();
            // With no star the fallback light is on; launching a star turns it off.
            Assert.True(game.Light.activeSelf);
            Launch(planetPrefab, new Vector3(50, 0, 0), Vector3.zero);
            Assert.True(game.Light.activeSelf);
            Launch(starPrefab, Vector3.zero, Vector3.zero);
            Assert.False(game.Light.activeSelf);

            game.ClearUniverse();
            // The step lets the destroyed children leave the hierarchy before the counts are read.
            Engine.Step();

            Assert.Empty(game.Bodies);
            Assert.Equal(0, game.Universe.childCount);
            // No star lights remain counted and the fallback light is back on.
            Assert.Equal(0, game.LightCount);
            Assert.True(game.Light.activeSelf);
        }
    }
}

