/*
 * Exercises the game's bodies end to end under xUnit. Each test builds a game with Scene.Play,
 * registering the prefabs it needs in the setup callback. It then launches bodies through Launch
 * or the body controller and advances frames with Engine.Step, or waits on a condition with
 * Scene.Until. Assertions read the game's body list, masses, velocities, subtypes, unlock
 * progress, HUD notifications and the active game model's counters. Across the merge tests the
 * expected masses follow one pattern: the survivor keeps its own mass and gains 0.7 of the mass it
 * absorbs, and momentum is divided by that new mass.
 */
using System;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BodiesTests
    {
        /// <summary>
        /// Builds a body from the prefab straight away and passes it to Scene.Launch with the
        /// position and velocity. With the default velocity the body starts at rest where it is
        /// placed.
        /// </summary>
        private static SimpleBody Launch(SimpleBodyPrefab prefab, Vector3 position, Vector3 velocity = default(Vector3))
        {
            return Scene.Launch(prefab.GenerateImmediately(), position, velocity);
        }

        private static bool Notified(Bootstrap b, string title)
        {
            // Matches the title exactly and searches only the HUD notifications view's queue.
            return b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.queue.Exists(n => n.Title == title);
        }

        // Collisions

        [Fact]
        public void PlanetsThatMeetMergeIntoTheHeavierWithTheMassMomentumAndTemperatureTheMergeComputes()
        {
            RockyPlanetBodyPrefab heavy = null;
            DesertPlanetBodyPrefab light = null;
            // The setup callback registers both prefabs before the game runs. Launch relies on
            // them being filled in, so they are read only after Scene.Play returns.
            Bootstrap b = Scene.Play(s =>
            {
                heavy = Scene.Rocky(s, 1f);
                light = Scene.Prefab<DesertPlanetBodyPrefab>(s, UnlockableKey.DesertPlanet, 0.5f, 1f);
            });
            // With heat off, the expected temperature after the merge is built only from the two
            // temperatures read below.
            b.Settings.TemperatureEnabled = false;
            SimpleBody survivor = Launch(heavy, new Vector3(100, 0, 0), new Vector3(1, 0, 0));
            SimpleBody other = Launch(light, new Vector3(100.5f, 0, 0), new Vector3(-1, 0, 0));
            // The survivor's temperature plus half the other's, half being the lighter body's mass
            // over the heavier's (0.5 / 1). The assertion caps the sum at 2500.
            float temperature = survivor.Temperature + 0.5f * other.Temperature;

            // The bodies start half a unit apart and head toward each other, and a single step is
            // all the merge is given.
            Engine.Step();

            Assert.Equal(new[] { survivor }, b.Game.Bodies);
            // 1 + 0.7 × 0.5 = 1.35. The velocity below is the momentum 1 × 1 + 0.5 × (−1) = 0.5
            // divided by that mass, about 0.37.
            Assert.Equal(1.35f, survivor.Mass, 3);
            Assert.Equal(0.5f / 1.35f, survivor.Velocity.x, 2);
            Assert.Equal(Mathf.Min(temperature, 2500f), survivor.Temperature, 1);
            Assert.Equal(1, b.Game.ActiveGameModel.TotalCollisions);
            // Removal from Bodies is checked right after the step. The destroyed object itself is
            // then awaited until it compares equal to null.
            Assert.True(Scene.Until(() => other == null));
        }

        [Fact]
        public void TheHigherKindAbsorbsTheLowerWhateverTheirMasses()
        {
            StarBodyPrefab stars = null;
            RockyPlanetBodyPrefab planets = null;
            Bootstrap b = Scene.Play(s =>
            {
                stars = Scene.Star(s, 2000);
                // The planet is heavier than the star (5000 against 2000), so the star's survival
                // rests on kind, not mass.
                planets = Scene.Prefab<RockyPlanetBodyPrefab>(s, UnlockableKey.RockyPlanet, 5000f, 100f);
            });
            SimpleBody star = Launch(stars, new Vector3(100, 0, 0));
            Launch(planets, new Vector3(110, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            Assert.Equal(new[] { star }, b.Game.Bodies);
            // 2000 + 0.7 × 5000 = 5500.
            Assert.Equal(5500f, star.Mass, 1);
        }

        [Fact]
        public void OfTwoEqualBodiesOfOneKindTheNewerAbsorbsTheOlder()
        {
            RockyPlanetBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s => prefab = Scene.Rocky(s, 1));
            Launch(prefab, new Vector3(100, 0, 0));
            // The pause puts the second launch strictly after the first, so which of the two
            // identical bodies is newer is settled.
            System.Threading.Thread.Sleep(2);
            SimpleBody newer = Launch(prefab, new Vector3(101, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            Assert.Equal(new[] { newer }, b.Game.Bodies);
        }

        [Fact]
        public void AGasGiantAbsorbsAPlanetAndABlackHoleAbsorbsTheGasGiant()
        {
            GasGiantBodyPrefab giants = null;
            RockyPlanetBodyPrefab planets = null;
            BlackHoleBodyPrefab holes = null;
            Bootstrap b = Scene.Play(s =>
            {
                giants = Scene.Prefab<GasGiantBodyPrefab>(s, UnlockableKey.GasGiant, 300f, 1f);
                planets = Scene.Rocky(s, 1f);
                holes = Scene.Prefab<BlackHoleBodyPrefab>(s, UnlockableKey.BlackHole, 1000f, 100f);
                // Both settings go on the giant prefab before any giant is launched from it.
                giants.Layers = 8;
                giants.PositionLocked = true;
            });
            SimpleBody giant = Launch(giants, new Vector3(100, 0, 0));
            // The planet starts one full giant scale to the right of the giant's centre.
            Launch(planets, new Vector3(100 + giant.transform.localScale.x, 0, 0));
            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            // 300 + 0.7 × 1 = 300.7.
            Assert.Equal(300.7f, giant.Mass, 2);

            // The black hole starts 10 units along z from the giant. A black hole outranks a gas
            // giant whatever their masses.
            SimpleBody hole = Launch(holes, new Vector3(100, 0, 10));
            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1 && b.Game.Bodies[0] == hole));
            // 1000 + 0.7 × 300.7 = 1210.49.
            Assert.Equal(1000f + 0.7f * 300.7f, hole.Mass, 1);
        }

        [Fact]
        public void AWormholeDestroyedLeavesTheGameBodies()
        {
            WormholeBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s => prefab = Scene.Prefab<WormholeBodyPrefab>(s, UnlockableKey.Wormhole, 1, 1));
            SimpleBody wormhole = Launch(prefab, new Vector3(100, 0, 0));

            wormhole.TriggerDestruction();
            // One step after TriggerDestruction, the wormhole must be out of Bodies and compare
            // equal to null.
            Engine.Step();

            Assert.Empty(b.Game.Bodies);
            Assert.True(wormhole == null);
        }

        [Fact]
        public void StarsThatMeetMergeAndLeaveANebula()
        {
            StarBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s => prefab = Scene.Star(s, 1000));
            Launch(prefab, new Vector3(100, 0, 0));
            Launch(prefab, new Vector3(120, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            // Two equal stars of 1000 give 1000 + 0.7 × 1000 = 1700.
            Assert.Equal(1700f, b.Game.Bodies[0].Mass, 1);
            // The merge must leave a Nebula somewhere beneath the universe object.
            Assert.NotNull(b.Game.Universe.GetComponentInChildren<Nebula>());
        }

        [Fact]
        public void ABodyInsideAHeavyBodysRocheLimitLosesMassToIt()
        {
            GasGiantBodyPrefab giant = null;
            RockyPlanetBodyPrefab planet = null;
            Bootstrap b = Scene.Play(s =>
            {
                giant = Scene.Prefab<GasGiantBodyPrefab>(s, UnlockableKey.GasGiant, 300, 1);
                planet = Scene.Rocky(s, 5);
                // Both prefabs are locked, so neither body moves during the 120 steps and only the
                // mass transfer acts.
                giant.PositionLocked = planet.PositionLocked = true;
                giant.Layers = 8;
            });
            SimpleBody heavy = Launch(giant, new Vector3(100, 0, 0));
            // The planet's centre is one unit beyond half the giant's scale from the giant's
            // centre.
            SimpleBody light = Launch(planet, new Vector3(100 + heavy.transform.localScale.x * 0.5f + 1f, 0, 0));
            Engine.Step(120);

            Assert.True(light.Mass < 5f);
            // Unlike a merge, the transfer keeps total mass: whatever the planet loses the giant
            // gains, 300 + 5 = 305.
            Assert.Equal(305f, heavy.Mass + light.Mass, 2);
        }

        // Transitions

        [Fact]
        public void MeteorsThatMergeBecomeAMoonInTheirPlace()
        {
            RockMeteorBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s =>
            {
                prefab = Scene.Prefab<RockMeteorBodyPrefab>(s, UnlockableKey.RockMeteor, 0.008f, 0.001f);
                Scene.Prefab<MoonBodyPrefab>(s, UnlockableKey.Moon, 0.05f, 1f);
            });
            // Each meteor has mass 0.008 and moves at 1 along z.
            Launch(prefab, new Vector3(100, 0, 0), new Vector3(0, 0, 1));
            Launch(prefab, new Vector3(100.5f, 0, 0), new Vector3(0, 0, 1));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1 && b.Game.Bodies[0].Type == SimpleBody.BodyType.Moon));
            SimpleBody moon = b.Game.Bodies[0];
            // Merged mass 0.008 + 0.7 × 0.008 = 0.0136. The momentum 2 × 0.008 divided by it gives
            // 2 / 1.7, about 1.18, along z.
            Assert.Equal(2f / 1.7f, moon.Velocity.z, 2);
            // The moon must appear between the two meteors' x positions, having moved only a
            // little along z.
            Assert.InRange(moon.Position.x, 100f, 100.5f);
            Assert.InRange(moon.Position.z, 0f, 0.1f);
            Assert.False(b.Progress.IsLocked(UnlockableKey.Moon));
            Assert.True(Notified(b, "Moon Unlocked"));
            Assert.NotNull(moon.AppearanceController);
            Assert.IsType<MoonEventHandler>(moon.EventHandler);
        }

        [Fact]
        public void MoonsThatMergeBecomeARockyPlanet()
        {
            MoonBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s =>
            {
                prefab = Scene.Prefab<MoonBodyPrefab>(s, UnlockableKey.Moon, 0.08f, 0.01f);
                Scene.Rocky(s, 1f);
            });
            // Locking the rocky planet first means the unlock and its notification must come from
            // this merge.
            b.Progress.SetLocked(UnlockableKey.RockyPlanet, true);
            Launch(prefab, new Vector3(100, 0, 0));
            Launch(prefab, new Vector3(101f, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            SimpleBody planet = b.Game.Bodies[0];
            Assert.Equal(SimpleBody.BodyType.Planet, planet.Type);
            Assert.Equal(SimpleBody.BodySubType.Rocky, planet.SubType);
            Assert.NotNull(planet.GetComponent<PlanetEventHandler>());
            Assert.False(b.Progress.IsLocked(UnlockableKey.RockyPlanet));
            Assert.True(Notified(b, "Rocky Planet Unlocked"));
        }

        [Fact]
        public void ALonePlanetCoolsAndBecomesAnIcePlanet()
        {
            RockyPlanetBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s =>
            {
                prefab = Scene.Rocky(s, 1f);
                Scene.Prefab<IcePlanetBodyPrefab>(s, UnlockableKey.IcePlanet, 1f, 1f);
            });
            // Heat is on here, unlike in most tests, since the planet has to cool. The run uses
            // SetTimeSpeed3, as the other slow transitions do.
            b.Settings.TemperatureEnabled = true;
            b.Game.Physics.SetTimeSpeed3();
            SimpleBody planet = Launch(prefab, new Vector3(100, 0, 0));

            Assert.True(Scene.Until(() => planet.SubType == SimpleBody.BodySubType.Ice, 2000));
            // The ice subtype is expected only once the planet has reached −200 degrees or below.
            Assert.True(planet.Temperature <= -200f);
            Assert.False(b.Progress.IsLocked(UnlockableKey.IcePlanet));
        }

        [Fact]
        public void APlanetInsideANebulaGrowsIntoAGasGiant()
        {
            StarBodyPrefab stars = null;
            RockyPlanetBodyPrefab planets = null;
            Bootstrap b = Scene.Play(s =>
            {
                stars = Scene.Star(s, 1000);
                planets = Scene.Rocky(s, 1f);
                GasGiantBodyPrefab giants = Scene.Prefab<GasGiantBodyPrefab>(s, UnlockableKey.GasGiant, 300f, 1f);
                giants.Layers = 8;
                planets.PositionLocked = true;
            });
            b.Settings.TemperatureEnabled = false;
            b.Game.Physics.SetTimeSpeed3();
            // The planet sits at z 15. The stars start at z −20 and z 0, and only the second is
            // locked, per body. The test relies on their merge producing a nebula near the planet,
            // as StarsThatMergeAndLeaveANebula shows a star merge does.
            SimpleBody planet = Launch(planets, new Vector3(100, 0, 15));
            Launch(stars, new Vector3(100, 0, -20));
            Launch(stars, new Vector3(100, 0, 0)).IsPositionLocked = true;

            Assert.True(Scene.Until(() => b.Game.Bodies.Exists(x => x.Type == SimpleBody.BodyType.GasGiant), 2000));
            SimpleBody giant = b.Game.Bodies.Find(x => x.Type == SimpleBody.BodyType.GasGiant);
            Assert.DoesNotContain(planet, b.Game.Bodies);
            // The giant takes the locked planet's exact place, and the planet itself leaves
            // Bodies.
            Assert.Equal(new Vector3(100, 0, 15), giant.Position);
            Assert.False(b.Progress.IsLocked(UnlockableKey.GasGiant));
        }

        [Fact]
        public void YellowStarsThatMergePastTheLimitBecomeARedGiant()
        {
            StarBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s =>
            {
                prefab = Scene.Star(s, 2000);
                Scene.Prefab<StarBodyPrefab>(s, UnlockableKey.RedGiant, 3000, 1);
            });
            Launch(prefab, new Vector3(100, 0, 0));
            Launch(prefab, new Vector3(120, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            Assert.Equal(SimpleBody.BodySubType.RedGiant, b.Game.Bodies[0].SubType);
            // A plain merge would give 2000 + 0.7 × 2000 = 3400. The red giant is expected to hold
            // 2500 instead.
            Assert.Equal(2500f, b.Game.Bodies[0].Mass);
            Assert.False(b.Progress.IsLocked(UnlockableKey.RedGiant));
        }

        [Fact]
        public void AWhiteDwarfThatGrowsPastTheLimitLeavesACompleteBlackHole()
        {
            StarBodyPrefab dwarf = null, star = null;
            Bootstrap b = Scene.Play(s =>
            {
                dwarf = Scene.Prefab<StarBodyPrefab>(s, UnlockableKey.WhiteDwarf, 8000, 1);
                star = Scene.Star(s, 5000);
                Scene.Prefab<BlackHoleBodyPrefab>(s, UnlockableKey.BlackHole, 1000, 100);
                // The dwarf is locked, so the black hole it becomes is expected at the dwarf's
                // starting point.
                dwarf.PositionLocked = true;
            });
            Launch(dwarf, new Vector3(100, 0, 0));
            Launch(star, new Vector3(120, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Exists(x => x.Type == SimpleBody.BodyType.BlackHole)));
            SimpleBody hole = b.Game.Bodies.Find(x => x.Type == SimpleBody.BodyType.BlackHole);
            // 8000 + 0.7 × 5000 = 11500.
            Assert.Equal(11500f, hole.Mass);
            Assert.Equal(new Vector3(100, 0, 0), hole.Position);
            Assert.NotNull(hole.AppearanceController);
            Assert.IsType<BlackHoleEventHandler>(hole.EventHandler);
            // Sixty more steps, then the hole's scale must still be positive and finite at this
            // mass.
            Engine.Step(60);
            Assert.True(hole.transform.localScale.x > 0f && !float.IsInfinity(hole.transform.localScale.x));
            Assert.False(b.Progress.IsLocked(UnlockableKey.BlackHole));
        }

        // Life

        private static SimpleBody LivingPlanet(out Bootstrap b, Action<Bootstrap> sceneData = null)
        {
            // Builds a game with a TerrestrialPlanetBodyPrefab plus whatever sceneData adds, turns
            // heat off and launches one planet at (100, 0, 0). Returns only once a
            // PlanetLifeHandler appears on it within the wait, and fails the test otherwise.
            TerrestrialPlanetBodyPrefab prefab = null;
            b = Scene.Play(s =>
            {
                prefab = Scene.Prefab<TerrestrialPlanetBodyPrefab>(s, UnlockableKey.TerraPlanet, 1f, 1f);
                if (sceneData != null) sceneData(s);
            });
            b.Settings.TemperatureEnabled = false;
            b.Game.Physics.SetTimeSpeed3();
            SimpleBody planet = Launch(prefab, new Vector3(100, 0, 0));
            Assert.True(Scene.Until(() => planet.GetComponent<PlanetLifeHandler>() != null, 500));
            return planet;
        }

        [Fact]
        public void LifeOnATerraPlanetEvolvesAndLaunchesSatellites()
        {
            Bootstrap b;
            // The setup also adds a satellite prefab. The checks below expect satellites under the
            // planet and Satellite1 unlocked.
            SimpleBody planet = LivingPlanet(out b, s => Scene.Prefab<SatelliteBodyPrefab>(s, UnlockableKey.Satellite1, 0.001f, 0.001f));
            PlanetLifeHandler life = planet.GetComponent<PlanetLifeHandler>();
            Assert.Equal(LifeStage.SingleCell, life.Stage);
            // Life appearing sets the game's life count to 1 and queues its notification.
            Assert.Equal(1, b.Game.ActiveGameModel.LifeInstances);
            Assert.True(Notified(b, "Life has Developed"));

            Assert.True(Scene.Until(() => life.Stage == LifeStage.Animals, 700));
            Assert.True(Scene.Until(() => life.Stage == LifeStage.LateSentientLife, 1000));
            // The output captured over 720 steps is searched for any exception. Meanwhile a
            // satellite must appear as a child of the planet.
            string log = Scene.Output(() => Engine.Step(720));
            Assert.NotEmpty(planet.GetComponentsInChildren<SatelliteHandler>());
            Assert.False(b.Progress.IsLocked(UnlockableKey.Satellite1));
            // A satellite in orbit has no Rigidbody: its collider is its planet's, so the two never meet.
            Assert.DoesNotContain("Exception", log);

            // Saved and loaded, the life ages anew and goes on launching satellites.
            GamesTests.SaveAndExit(b);
            // Clicks load on the first entry in the load menu, which the test takes to be the game
            // it just saved.
            GamesTests.OpenLoadMenu(b).GetChild(0).GetComponent<uk.co.brirodex.pocketuniverse.loadgamemenu.view.SavedGameView>().LoadButton.onClick.Invoke();
            Assert.True(Scene.Until(() => b.Game.Bodies.Exists(x => x.GetComponent<PlanetLifeHandler>() != null)));
            // The planet is looked up again in the loaded game's bodies rather than reused, and
            // time speed is set anew.
            planet = b.Game.Bodies.Find(x => x.GetComponent<PlanetLifeHandler>() != null);
            b.Game.Physics.SetTimeSpeed3();
            int satellites = planet.GetComponentsInChildren<SatelliteHandler>().Length;
            // Counts satellites first, then waits for one more, showing that launching resumes
            // after loading.
            log = Scene.Output(() => Scene.Until(() => planet.GetComponentsInChildren<SatelliteHandler>().Length > satellites, 2000));
            Assert.Equal(LifeStage.LateSentientLife, planet.GetComponent<PlanetLifeHandler>().Stage);
            Assert.True(planet.GetComponentsInChildren<SatelliteHandler>().Length > satellites);
            Assert.DoesNotContain("Exception", log);
        }

        [Fact]
        public void LifeGoesExtinctWhenAMeteorHitsItsPlanet()
        {
            RockMeteorBodyPrefab meteors = null;
            Bootstrap b;
            SimpleBody planet = LivingPlanet(out b, s => meteors = Scene.Prefab<RockMeteorBodyPrefab>(s, UnlockableKey.RockMeteor, 0.001f, 0.001f));
            // The small meteor starts 4 units from the planet, moving toward it at 3.
            SimpleBody small = Launch(meteors, new Vector3(104, 0, 0), new Vector3(-3, 0, 0));

            // Impact size matters: a meteor of a thousandth of the planet's mass leaves its life be.
            PlanetLifeHandler life = planet.GetComponent<PlanetLifeHandler>();
            Assert.True(Scene.Until(() => small == null));
            Assert.NotEqual(LifeStage.Extinct, life.Stage);

            // At 0.9, nine tenths of the planet's mass, the second hit is expected to end its
            // life. It starts 4 units from the planet's current position.
            meteors.Mass = 0.9f;
            Launch(meteors, planet.Position + new Vector3(4, 0, 0), new Vector3(-3, 0, 0));
            Assert.True(Scene.Until(() => life.Stage == LifeStage.Extinct));
            Assert.Equal(ExtinctEvent.Collision, life.ExtinctionType);
            // Extinction takes the living count from 1 back to 0 and records one extinction event.
            Assert.Equal(0, b.Game.ActiveGameModel.LifeInstances);
            Assert.Equal(1, b.Game.ActiveGameModel.ExtinctionEvents);
        }

        [Fact]
        public void LifeGoesExtinctWhenItsPlanetDriftsOutOfItsHeat()
        {
            HeatLaserPowerPrefab laser = null;
            Bootstrap b;
            SimpleBody planet = LivingPlanet(out b, s => laser = Scene.Prefab<HeatLaserPowerPrefab>(s, UnlockableKey.HeatLaserPower, 0f, 0f));
            PlanetLifeHandler life = planet.GetComponent<PlanetLifeHandler>();

            // Sixty frames of the heat laser on the planet, then one step. Even with the game's
            // heat setting off, the extinction must be of the Heat kind.
            UsePower(b, laser, i => planet.Position, 60);
            Engine.Step();

            Assert.Equal(LifeStage.Extinct, life.Stage);
            Assert.Equal(ExtinctEvent.Heat, life.ExtinctionType);
        }

        // Star options

        private static StarBodyPrefab StarWithOptions(Bootstrap s)
        {
            // Every star launched from this prefab is locked in place, with mass 3000.
            StarBodyPrefab star = Scene.Star(s, 3000);
            star.PositionLocked = true;
            return star;
        }

        [Fact]
        public void AStarLaunchedWithOrbitingPlanetsSpawnsThemInOrbitAndShines()
        {
            StarBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s => prefab = StarWithOptions(s));
            // Showing the prefab in the body config view wires the spinner presses below to the
            // body at the head of the prefab's pool. That body is launched directly below.
            b.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.UpdateShownProperties(prefab);
            StarBody star = (StarBody)prefab.Pool.Peek();
            IntegerSpinner spinner = b.Resources.Prefabs.UIPrefabs.IntegerSpinnerContainer.GetComponent<IntegerSpinnerContainerView>().Spinner;
            // Three presses of the plus button must leave OrbitingPlanets at 3.
            for (int i = 0; i < 3; i++) spinner.PlusButton.onClick.Invoke();
            Assert.Equal(3, star.OrbitingPlanets);

            Scene.Launch(star, new Vector3(100, 0, 0));

            Assert.True(((StarAppearanceController)star.AppearanceController).Light.enabled);
            // Orbiting planets are taken to be any bodies other than the star with nonzero
            // velocity. At least three are required, so extra ones still pass.
            List<SimpleBody> planets = b.Game.Bodies.FindAll(x => x != star && x.Velocity != Vector3.zero);
            Assert.True(planets.Count >= 3);
            Assert.All(planets, p => Assert.True(p.IsLaunched));
        }

        [Fact]
        public void AStarsLightAndHabitableZoneOptionsTakeEffect()
        {
            StarBodyPrefab prefab = null;
            Bootstrap b = Scene.Play(s => prefab = StarWithOptions(s));
            StarBody star = (StarBody)Launch(prefab, new Vector3(100, 0, 0));
            StarAppearanceController appearance = (StarAppearanceController)star.AppearanceController;
            // Default light range: Lerp(1000, 100000, 0.5) = 50500.
            Assert.Equal(Mathf.Lerp(1000, 100000, 0.5f), appearance.Light.range, 1);

            star.PopulateUI(b.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.SpinnerScroller.content);
            IntegerSpinner light = b.Resources.Prefabs.UIPrefabs.IntegerSpinnerContainer.GetComponent<IntegerSpinnerContainerView>().Spinner;
            // One plus press on the light spinner and one click on the habitable-zone button, then
            // 700 steps run before the checks.
            light.PlusButton.onClick.Invoke();
            b.Resources.Prefabs.UIPrefabs.ShowHabitableZoneContainer.GetComponent<ShowHabitableZoneContainerView>().LockedButton.onClick.Invoke();
            Engine.Step(700);

            // After one press the intensity modifier is 15, and the range uses 0.75: Lerp(1000,
            // 100000, 0.75) = 75250.
            Assert.Equal(15f, star.LightIntensityModifier);
            Assert.Equal(Mathf.Lerp(1000, 100000, 0.75f), appearance.Light.range, 1);
            GoldilocksZoneVisualizer zone = appearance.GoldilocksZoneVisualizer;
            Assert.True(zone.gameObject.activeInHierarchy);
            float habitable = GoldilocksZoneVisualizer.CalculateDistanceForTemperature(star, 100f);
            Assert.True(habitable > 0f);
            // The zone's label must stand from the visualizer along z at the distance where the
            // star gives 100 degrees, to 3 places.
            Assert.Equal(habitable, zone.HabitableZoneTextMesh.transform.position.z - zone.transform.position.z, 3);
        }

        // Powers

        // Holds the selected power at a point for some frames, making the body controller calls
        // the mouse and touch input make: press, drag frames, release.
        private static void UsePower(Bootstrap b, SimpleBodyPrefab power, Func<int, Vector3> at, int frames)
        {
            BodyController bc = b.Game.BodyController;
            b.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.UpdateShownProperties(power);
            // at(0) fixes the launch point once, before the press.
            bc.LaunchPosition = at(0);
            bc.InitiateBodyLaunch();
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
                bc.CurrentPosition = at(i);
                // The launch velocity is the drag from the current point back to the launch point,
                // so a constant at gives zero velocity. With at(i) = (100 + i, 0, 0) it is (−59,
                // 0, 0) on the last of 60 frames.
                bc.LaunchVelocity = bc.LaunchPosition - at(i);
            }
            // Release launches with whatever velocity the last frame set.
            bc.LaunchBody();
        }

        // A new game, heat off, with a locked rocky planet and a locked star launched, and a power prefab.
        private static Bootstrap Targets<P>(UnlockableKey key, out P power, out SimpleBody planet, out StarBody star) where P : SimpleBodyPrefab
        {
            // P is the power prefab type, registered under key with zero for both numbers. The
            // planet goes to (20, 0, 0) and the star to (0, 0, 100), both locked.
            RockyPlanetBodyPrefab planets = null;
            StarBodyPrefab stars = null;
            P laser = null;
            Bootstrap b = Scene.Play(s =>
            {
                planets = Scene.Rocky(s, 1f);
                stars = Scene.Star(s, 3000);
                laser = Scene.Prefab<P>(s, key, 0f, 0f);
                planets.PositionLocked = stars.PositionLocked = true;
            });
            b.Settings.TemperatureEnabled = false;
            planet = Launch(planets, new Vector3(20, 0, 0));
            star = (StarBody)Launch(stars, new Vector3(0, 0, 100));
            power = laser;
            return b;
        }

        [Fact]
        public void TheHeatLaserDestroysAPlanetAtFullHeatAndAStarPastDoubleHeat()
        {
            HeatLaserPowerPrefab laser;
            SimpleBody planet;
            StarBody star;
            Bootstrap b = Targets(UnlockableKey.HeatLaserPower, out laser, out planet, out star);
            float start = planet.Temperature;

            // The 30-frame hold only has to raise the planet's temperature. The 3000-frame holds
            // must then destroy each target, leaving no bodies.
            UsePower(b, laser, i => planet.Position, 30);
            Assert.True(planet.Temperature > start);
            UsePower(b, laser, i => planet.Position, 3000);
            UsePower(b, laser, i => star.Position, 30);
            // A star shows heating through its TemperatureMultiplier rising above 1.
            Assert.True(star.TemperatureMultiplier > 1f);
            UsePower(b, laser, i => star.Position, 3000);

            Assert.Empty(b.Game.Bodies);
        }

        [Fact]
        public void TheColdLaserCoolsAPlanetAndSlowsAStar()
        {
            ColdLaserPowerPrefab laser;
            SimpleBody planet;
            StarBody star;
            Bootstrap b = Targets(UnlockableKey.ColdLaserPower, out laser, out planet, out star);
            float start = planet.Temperature;

            UsePower(b, laser, i => planet.Position, 60);
            UsePower(b, laser, i => star.Position, 60);

            // Cooling lowers the planet's temperature and pulls the star's multiplier below 1, and
            // the planet survives.
            Assert.True(planet.Temperature < start);
            Assert.True(star.TemperatureMultiplier < 1f);
            Assert.Contains(planet, b.Game.Bodies);
            HeatRayVisualizer ray = null;
            // Scans every object for an instantiated HeatRayVisualizer, recognised by the
            // "(Clone)" suffix. If several exist, the last one found is kept.
            foreach (GameObject o in Engine.AllObjects())
                if (o.name.EndsWith("(Clone)") && o.GetComponent<HeatRayVisualizer>() != null) ray = o.GetComponent<HeatRayVisualizer>();
            // After release the ray is hidden. Its hit particles stay half the star's scale from
            // the star's centre, where the last hold aimed.
            Assert.False(ray.gameObject.activeSelf);
            Assert.Equal(star.transform.localScale.x * 0.5f, (ray.HitParticles.transform.position - star.Position).magnitude, 2);
        }

        [Fact]
        public void TheAsteroidPainterSpraysMeteorsAlongTheDrag()
        {
            AsteroidPainterPowerPrefab painter = null;
            Bootstrap b = Scene.Play(s =>
            {
                Scene.Prefab<RockMeteorBodyPrefab>(s, UnlockableKey.RockMeteor, 0.001f, 0.001f);
                painter = Scene.Prefab<AsteroidPainterPowerPrefab>(s, UnlockableKey.AsteroidToolPower, 0f, 0f);
            });

            // The drag runs from x = 100 to x = 159 over 60 frames.
            UsePower(b, painter, i => new Vector3(100 + i, 0, 0), 60);

            // Between 8 and 11 meteors must come out, all launched. Their x positions must lie
            // within a little slack around the dragged range of 100 to 159.
            Assert.InRange(b.Game.Bodies.Count, 8, 11);
            Assert.All(b.Game.Bodies, m => Assert.True(m.IsLaunched && m.Type == SimpleBody.BodyType.Meteor));
            Assert.All(b.Game.Bodies, m => Assert.InRange(m.Position.x, 99f, 161f));
        }

        // Wormholes and satellites

        [Fact]
        public void ABodyEnteringAWormholeLeavesByTheNearestOther()
        {
            WormholeBodyPrefab wormholes = null;
            RockMeteorBodyPrefab meteors = null;
            Bootstrap b = Scene.Play(s =>
            {
                wormholes = Scene.Prefab<WormholeBodyPrefab>(s, UnlockableKey.Wormhole, 0.001f, 1f);
                meteors = Scene.Prefab<RockMeteorBodyPrefab>(s, UnlockableKey.RockMeteor, 0.001f, 0.001f);
                // All wormholes are locked in place. From the one at x = 100, the nearest other is
                // at 300 (200 away), against 900 (800 away).
                wormholes.PositionLocked = true;
            });
            Launch(wormholes, new Vector3(100, 0, 0));
            Launch(wormholes, new Vector3(300, 0, 0));
            Launch(wormholes, new Vector3(900, 0, 0));
            // The meteor starts at x = 95, moving at 5 straight into the first wormhole.
            SimpleBody meteor = Launch(meteors, new Vector3(95, 0, 0), new Vector3(5, 0, 0));

            Assert.True(Scene.Until(() => meteor.Position.x > 250));
            // Passing x = 250 and lying within 5 units of (300, 0, 0) shows the meteor left
            // through the middle wormhole, not the far one.
            Assert.True((meteor.Position - new Vector3(300, 0, 0)).magnitude < 5f);
        }

        [Fact]
        public void ASatelliteThatHitsABodyIsDestroyedAndTheBodyIsUnharmed()
        {
            SatelliteBodyPrefab satellites = null;
            RockyPlanetBodyPrefab planets = null;
            Bootstrap b = Scene.Play(s =>
            {
                satellites = Scene.Prefab<SatelliteBodyPrefab>(s, UnlockableKey.Satellite1, 0.001f, 0.001f);
                planets = Scene.Rocky(s, 1f);
            });
            SimpleBody planet = Launch(planets, new Vector3(100, 0, 0));
            // The satellite starts 3 units from the planet, moving toward it at 3.
            SimpleBody satellite = Launch(satellites, new Vector3(103, 0, 0), new Vector3(-3, 0, 0));

            Assert.True(Scene.Until(() => !b.Game.Bodies.Contains(satellite)));
            Assert.Equal(new[] { planet }, b.Game.Bodies);
            // The planet must be left alone, with its mass still exactly 1 and nothing gained from
            // the hit.
            Assert.Equal(1f, planet.Mass);
        }

        [Fact]
        public void TwoSatellitesThatMeetDestroyEachOther()
        {
            SatelliteBodyPrefab satellites = null;
            Bootstrap b = Scene.Play(s => satellites = Scene.Prefab<SatelliteBodyPrefab>(s, UnlockableKey.Satellite1, 0.001f, 0.001f));
            Launch(satellites, new Vector3(100, 0, 0), new Vector3(1, 0, 0));
            // The satellites start 3 apart and close at 1 each. Both must vanish, leaving no
            // bodies at all.
            Launch(satellites, new Vector3(103, 0, 0), new Vector3(-1, 0, 0));

            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 0));
        }
    }
}
