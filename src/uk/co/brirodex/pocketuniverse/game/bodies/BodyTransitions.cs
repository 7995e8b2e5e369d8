/*
 * Changes a body into another kind of body when the game triggers it. Every TransformTo method
 * that doesn't return early clears the matching unlock flag in the player's progress if it is
 * still locked, posts a notification, and plays a sparkle burst on that first unlock. The moon and
 * gas giant transitions replace the body: they capture position and velocity, destroy the old
 * body, generate a new one, hand camera following over to it, parent it under the game universe,
 * add it to the game's body list and launch it. Rocky reworks the existing body's components in
 * place, and the other planet subtypes only swap the palette and the subtype. Star transitions
 * reset mass, density and size, and the black hole transition spawns a separate body beside the
 * shrunk star.
 */
using System.Collections;
using uk.co.brirodex.pocketuniverse.progress;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public static class BodyTransitions
    {
        /// <summary>
        /// Replaces the body with a newly generated moon. The moon keeps the old body's creation
        /// time, name, seed, mass, density, spin, ring and repulsive-gravity settings, but always
        /// gets the position-lock modifiers turned on and ring-color editing turned off. It is then
        /// placed where the old body was and given the same velocity.
        /// </summary>
        public static void TransformToMoon(SimpleBody body)
        {
            // Bootstrap.GetInstance() is the shared root that every transition here goes through
            // for progress, resources, camera and the body list.
            Bootstrap bootstrap = Bootstrap.GetInstance();
            var constants = bootstrap.Resources.Constants;

            // The sparkle is deferred through firstTime so that it plays on the replacement and
            // not on the body passed to TriggerDestruction below.
            bool firstTime = false;
            if (bootstrap.Progress.IsLocked(UnlockableKey.Moon))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.Moon, false);
                Notifications.Post("Moon Unlocked", "Well done! you have unlocked moons.", true);
                firstTime = true;
            }

            // store current values
            var pos = body.transform.position;
            // Position and velocity are read before TriggerDestruction so they can be copied onto
            // the replacement afterwards.
            var vel = body.Velocity;

            // Check if folow
            var trackedBodyA = Bootstrap.GetInstance().Game.CameraController.FollowedObject;
            // Instance IDs are compared to tell whether the camera follows this exact game object.
            // A null FollowedObject means nothing is followed, and wasTracking is false.
            var wasTracking = trackedBodyA != null && trackedBodyA.GetInstanceID() == body.gameObject.GetInstanceID();

            // dissapear current body
            body.TriggerDestruction();

            // create new body
            SimpleBody newBody = BodyGeneratorImmediate.GenerateMoon(
                /*createdAt*/                           body.CreatedAt,
                /*controlTransform*/                    true,
                /*name*/                                body.Name,
                /*bodyType*/                            SimpleBody.BodyType.Moon,
                /*bodySubType*/                         SimpleBody.BodySubType.None,
                /*massModifierEnabled*/                 body.MassModifierEnabled,
                /*mass*/                                body.Mass,
                /*massEditModifierEnabled*/             body.MassEditModifierEnabled,
                /*densityModifierEnabled*/              body.DensityModifierEnabled,
                /*density*/                             body.Density,
                /*densityEditModifierEnabled*/          body.DensityEditModifierEnabled,
                /*positionLockedModifierEnabled*/       true,
                /*positionLocked*/                      body.IsPositionLocked,
                /*positionLockedEditModifierEnabled*/   true,
                /*spinSpeedModifierEnabled*/            body.SpinSpeedModifierEnabled,
                /*spinSpeed*/                           body.SpinSpeed,
                /*spinSpeedEditModifierEnabled*/        true,
                /*spinAngleModifierEnabled*/            body.SpinAngleModifierEnabled,
                /*spinAngle*/                           body.SpinAngle,
                /*spinAngleEditModifierEnabled*/        body.SpinAngleEditModifierEnabled,
                /*ringColorModifierEnabled*/            body.RingColorModifierEnabled,
                /*ringColor*/                           body.RingColor,
                /*ringColorEditModifierEnabled*/        false,
                /*colorArrays*/                         constants.DefaultMoonColors,
                /*colorArray*/                          constants.DefaultMoonColors.Random(),
                /*hasWater*/                            false,
                /*hasLife*/                             false,
                /*seaLevel*/                            0.0f,
                /*atmosphereThickness*/                 0.0f,
                /*cloudColor*/                          new Color(1, 1, 1, 0),
                /*lavaColor*/                           constants.DefaultLavaColor,
                /*iceColor*/                            constants.DefaultIceColor,
                /*turbulence*/                          Random.Range(0.0f, 800.0f),
                /*turbulenceSpeed*/                     2.0f,
                /*size*/                                0.0f,
                /*seed*/                                body.Seed,
                /*repulsiveGravityModifierEnabled*/     body.RepulsiveGravityModifierEnabled,
                /*repulsiveGravity*/                    body.IsRepulsiveGravity,
                /*repulsiveGravityEditModifierEnabled*/ body.RepulsiveGravityEditModifierEnabled);

            // The camera switches to the replacement only when the old body was being followed.
            // Otherwise the current follow target is left alone.
            if (wasTracking)
            {
                Bootstrap.GetInstance().Game.CameraController.FollowObject(newBody.gameObject);
            }

            // apply old state to new one
            newBody.Position = pos;
            // The location is written both to the body's Position and to its transform, so the two
            // agree on where the old body was.
            newBody.transform.position = pos;
            newBody.Velocity = vel;
            // The default SetParent keeps the world position, so the location written above holds
            // under Universe.
            newBody.transform.SetParent(bootstrap.Game.Universe);

            // Sets the Default layer on the new object and all of its children.
            LorriRioUtils.SetLayerRecursively(newBody.gameObject, "Default");

            // Adds the replacement to the game's body list. Nothing here removes the old body from
            // that list.
            Bootstrap.GetInstance().Game.Bodies.Add(newBody);

            // build
            newBody.AppearanceController.CalculateSize(1);
            // Size is computed at factor 1 before OnLaunch runs on the replacement.
            newBody.OnLaunch();

            // prompt to user
            if (firstTime)
            {
                // The sparkle is parented to the new body, so it appears where the old one
                // vanished.
                ShowSparkleEffect(newBody);
            }
        }

        /// <summary>
        /// Turns the existing body into a barren rocky planet while keeping the same game object.
        /// It swaps the moon event handler for a planet one, changes type, subtype and palette,
        /// rebuilds the three-texture set, and clears the sea, atmosphere and clouds. The body must
        /// be a PlanetBody with a PlanetAppearanceController, or the casts throw
        /// InvalidCastException.
        /// </summary>
        public static void TransformToRocky(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            var constants = bootstrap.Resources.Constants;
            var resources = bootstrap.Resources;

            bool firstTime = false;
            if (bootstrap.Progress.IsLocked(UnlockableKey.RockyPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.RockyPlanet, false);
                Notifications.Post("Rocky Planet Unlocked", "Well done! you have unlocked rocky barren planets.", true);
                firstTime = true;
            }

            // get state
            var renderer = body.gameObject.GetComponent<Renderer>();
            // This cast throws InvalidCastException unless the appearance controller is a
            // PlanetAppearanceController. It runs after the unlock flag is cleared but before the
            // handler swap.
            var controller = (PlanetAppearanceController)body.AppearanceController;

            // remove old handler
            Object.Destroy(body.GetComponent<MoonEventHandler>());

            // add new handler
            var handler = body.gameObject.AddComponent<PlanetEventHandler>();
            // Object.Destroy is deferred until the end of the frame, so the moon handler and the
            // new planet handler briefly coexist.
            handler.Initialize(body);

            // set type
            body.Type = SimpleBody.BodyType.Planet;
            // SubType becomes Rocky here, ahead of the texture lookup below, because
            // GetPlanetTextureArray picks its textures by body.SubType.
            body.SubType = SimpleBody.BodySubType.Rocky;

            // set colors
            ((PlanetBody)body).Colors = constants.DefaultRockyColors;
            ((PlanetBody)body).SetColor(constants.DefaultRockyColors.Random());
            // Rocky planets allow editing of the ring color after launch.
            body.RingColorEditModifierEnabled = true;

            // handle textures
            Texture2D palette = new Texture2D(1, 512);
            // A random texture is picked from the Rocky set. The detail texture is always the
            // first entry of Textures.Detail.
            Texture2D secondary = BodyGenerator.GetPlanetTextureArray(body.SubType).Random();
            Texture2D detail = bootstrap.Resources.Textures.Detail[0];

            // apply textures
            var texturer = body.gameObject.GetComponent<BodyTexturer>();
            texturer.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);
            // Order matters here. Palette, secondary and detail land at texturer indices 0, 1 and
            // 2, and the ApplyTexture calls below bind those indices to _MainTex, _SecondaryTex
            // and _DetailTex.
            texturer.Textures.Add(palette);
            texturer.Textures.Add(secondary);
            texturer.Textures.Add(detail);
            
            // All three textures go onto the first material only. Any other materials on the
            // renderer are left as they were.
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);
            texturer.ApplyTexture(renderer.materials[0], "_DetailTex", 2);

            // specific properties
            controller.SeaLevel                 = 0.0f;
            // Barren settings: no sea, no atmosphere, and a white cloud color with alpha 0, so the
            // clouds are fully transparent.
            controller.AtmosphereThickness      = 0.0f;
            controller.CloudColor               = new Color(1, 1, 1, 0);

            // Lava and ice colors reset to the shared defaults.
            controller.LavaColor                = constants.DefaultLavaColor;
            controller.IceColor                 = constants.DefaultIceColor;
            
            // build
            controller.CalculateSize(1);
            // OnLaunch runs on the same body that was passed in, and it is reparented under
            // Universe afterwards. No new entry is added to Game.Bodies, because the object is
            // unchanged.
            body.OnLaunch();
            body.transform.SetParent(bootstrap.Game.Universe);

            // The sparkle plays last, on the now rebuilt body.
            if (firstTime)
            {
                ShowSparkleEffect(body);
            }
        }

        /// <summary>
        /// The planet subtype transitions change only the palette and SubType of the existing body,
        /// so the sparkle plays right away on that same body. The appearance controller must be a
        /// PlanetAppearanceController, or the cast throws.
        /// </summary>
        public static void TransformToTerra(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.TerraPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.TerraPlanet, false);
                Notifications.Post("Terrestrial Planet Unlocked", "Well done! you have unlocked earth like planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.DefaultTerraColors.Random();
            // The palette just above is a random DefaultTerraColors entry. It is set directly on
            // the appearance controller, not through the body's SetColor.
            body.SubType = SimpleBody.BodySubType.Terra;
        }

        /// <summary>
        /// Same pattern as Terra, with an ocean palette and subtype.
        /// </summary>
        public static void TransformToOcean(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.OceanPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.OceanPlanet, false);
                Notifications.Post("Ocean Planet Unlocked", "Well done! you have unlocked ocean planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.DefaultOceanColors.Random();
            body.SubType = SimpleBody.BodySubType.Ocean;
        }

        /// <summary>
        /// Same pattern as Terra, with a desert palette and subtype.
        /// </summary>
        public static void TransformToDesert(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.DesertPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.DesertPlanet, false);
                Notifications.Post("Desert Planet Unlocked", "Well done! you have unlocked dry desert planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.DefaultDesertColors.Random();
            body.SubType = SimpleBody.BodySubType.Desert;
        }

        /// <summary>
        /// Same pattern as Terra, with a tundra palette and subtype.
        /// </summary>
        public static void TransformToTundra(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.TundraPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.TundraPlanet, false);
                Notifications.Post("Tundra Planet Unlocked", "Well done! you have unlocked frigid tundra planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.DefaultTundraColors.Random();
            body.SubType = SimpleBody.BodySubType.Tundra;
        }

        /// <summary>
        /// Unlike the other planet subtypes, Ice doesn't touch the palette or cast the controller.
        /// </summary>
        public static void TransformToIce(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.IcePlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.IcePlanet, false);
                Notifications.Post("Ice Planet Unlocked", "Well done! you have unlocked ice planets.", true);
                ShowSparkleEffect(body);
            }

            // Only SubType changes, so the body keeps its current ColorArray.
            body.SubType = SimpleBody.BodySubType.Ice;
        }

        /// <summary>
        /// Same pattern as Terra, with a lava subtype.
        /// </summary>
        public static void TransformToLava(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.LavaPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.LavaPlanet, false);
                Notifications.Post("Lava Planet Unlocked", "Well done! you have unlocked hellish lava planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.AllDefaultPlanetColors.Random();
            // The palette just above is drawn from AllDefaultPlanetColors, not from a set named
            // for lava.
            body.SubType = SimpleBody.BodySubType.Lava;
        }

        /// <summary>
        /// Same pattern as Terra, with an alien palette and subtype.
        /// </summary>
        public static void TransformToAlien(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.AlienPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.AlienPlanet, false);
                Notifications.Post("Alien Planet Unlocked", "Well done! you have unlocked strange alien planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.DefaultAlienColors.Random();
            body.SubType = SimpleBody.BodySubType.Alien;
        }

        /// <summary>
        /// Same pattern as Terra, with a swamp palette and subtype.
        /// </summary>
        public static void TransformToSwamp(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.SwampPlanet))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.SwampPlanet, false);
                Notifications.Post("Swamp Planet Unlocked", "Well done! you have unlocked smelly swamp planets.", true);
                ShowSparkleEffect(body);
            }

            ((PlanetAppearanceController)body.AppearanceController).ColorArray = bootstrap.Resources.Constants.DefaultSwampColors.Random();
            body.SubType = SimpleBody.BodySubType.Swamp;
        }

        /// <summary>
        /// Replaces the body with a newly generated gas giant. It keeps the old body's mass,
        /// density, position lock, spin, ring and repulsive-gravity settings. It gets a new
        /// creation time from the current clock ticks, a generated name, a fresh seed, and random
        /// layer count, turbulence, turbulence speed and size.
        /// </summary>
        public static void TransformToGasGiant(SimpleBody body)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            var constants = bootstrap.Resources.Constants;

            bool firstTime = false;
            if (bootstrap.Progress.IsLocked(UnlockableKey.GasGiant))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.GasGiant, false);
                Notifications.Post("Gas Giant Unlocked", "Well done! you have unlocked gaseous spheres of gigantic proportions", true);
                firstTime = true;
            }

            // The MoonToGasGiant achievement fires when the body started out as a Launcher or a
            // Moon, even if it has changed kind since.
            if (body.OrigionalBodyType == SimpleBody.BodyType.Launcher || body.OrigionalBodyType == SimpleBody.BodyType.Moon)
            {
                bootstrap.Achievements.TriggerAchievement(AchievementKeys.MoonToGasGiant, true);
            }

            // With int arguments, Random.Range excludes the maximum, so the seed falls between
            // int.MinValue and int.MaxValue - 1.
            int seed = Random.Range(int.MinValue, int.MaxValue);
            
            // store current values
            var pos = body.transform.position;
            // Position and velocity are read before TriggerDestruction so they survive onto the
            // replacement.
            var vel = body.Velocity;

            // Check if folow
            var trackedBody = Bootstrap.GetInstance().Game.CameraController.FollowedObject;
            // An instance ID match means the camera was following this exact object. A null
            // FollowedObject gives false.
            var wasTracking = trackedBody != null && trackedBody.GetInstanceID() == body.gameObject.GetInstanceID();

            // dissapear current body
            body.TriggerDestruction();


            // create new body
            SimpleBody newBody = BodyGeneratorImmediate.GenerateGasGiant(
                /*createdAt*/                           System.DateTime.Now.Ticks,
                /*controlTransform*/                    false,
                /*name*/                                NameGenerator.GeneratePlanetName(),
                /*bodyType*/                            SimpleBody.BodyType.GasGiant,
                /*bodySubType*/                         SimpleBody.BodySubType.None,
                /*massModifierEnabled*/                 body.MassModifierEnabled,
                /*mass*/                                body.Mass,
                /*massEditModifierEnabled*/             body.MassEditModifierEnabled,
                /*densityModifierEnabled*/              body.DensityModifierEnabled,
                /*density*/                             body.Density,
                /*densityEditModifierEnabled*/          body.DensityEditModifierEnabled,
                /*positionLockedModifierEnabled*/       body.PositionLockedModifierEnabled,
                /*positionLocked*/                      body.IsPositionLocked,
                /*positionLockedEditModifierEnabled*/   body.PositionLockedEditModifierEnabled,
                /*spinSpeedModifierEnabled*/            body.SpinSpeedModifierEnabled,
                /*spinSpeed*/                           body.SpinSpeed,
                /*spinSpeedEditModifierEnabled*/        body.SpinSpeedEditModifierEnabled,
                /*spinAngleModifierEnabled*/            body.SpinAngleModifierEnabled,
                /*spinAngle*/                           body.SpinAngle,
                /*spinAngleEditModifierEnabled*/        body.SpinAngleEditModifierEnabled,
                /*ringColorModifierEnabled*/            body.RingColorModifierEnabled,
                /*ringColor*/                           body.RingColor,
                /*ringColorEditModifierEnabled*/        body.RingColorEditModifierEnabled,
                /*colorArrays*/                         constants.DefaultGasGiantColors,
                /*colorArray*/                          constants.DefaultGasGiantColors.Random(),
                /*hasWater*/                            false,
                /*hasLife*/                             false,
                /*hasClouds*/                           true,
                /*layerCount*/                          Random.Range(5, 20),
                /*repulsiveGravity*/                    false,
                /*turbulence*/                          Random.Range(0.2f, 1.0f),
                /*turbulenceSpeed*/                     Random.Range(0.5f, 1.0f),
                /*size*/                                Random.Range(0.4f, 0.6f),
                /*seed*/                                seed,
                /*repulsiveGravityModifierEnabled*/     body.RepulsiveGravityModifierEnabled,
                /*repulsiveGravity*/                    body.IsRepulsiveGravity,
                /*repulsiveGravityEditModifierEnabled*/ body.RepulsiveGravityEditModifierEnabled);

            // Camera following moves to the new gas giant only if it was on the old body.
            if (wasTracking)
            {
                Bootstrap.GetInstance().Game.CameraController.FollowObject(newBody.gameObject);
            }

            // apply old state to new one
            newBody.Position = pos;
            // Body Position and transform position both get the old location.
            newBody.transform.position = pos;
            newBody.Velocity = vel;
            newBody.transform.SetParent(bootstrap.Game.Universe);

            LorriRioUtils.SetLayerRecursively(newBody.gameObject, "Default");

            // The replacement joins the game's body list. The old body is not removed from it
            // here.
            Bootstrap.GetInstance().Game.Bodies.Add(newBody);

            // build
            newBody.AppearanceController.CalculateSize(1);
            newBody.OnLaunch();

            // some physics adjustments
            newBody.Mass *= 10;
            // Mass is multiplied by ten after launch, and size is recomputed at factor 1
            // afterwards. For example, an inherited mass of 50 becomes 500.
            newBody.AppearanceController.CalculateSize(1);

            // prompt to user
            if (firstTime)
            {
                // The sparkle goes on the new gas giant, not on the destroyed body.
                ShowSparkleEffect(newBody);
            }
        }

        /// <summary>
        /// Turns a star into a red giant in place. The early return means that repeat calls don't
        /// re-roll the color or reset mass and density. The appearance controller must be a
        /// StarAppearanceController.
        /// </summary>
        public static void TransformToRedGiant(SimpleBody body)
        {
            if (body.SubType == SimpleBody.BodySubType.RedGiant)
            {
                return;
            }

            Bootstrap bootstrap = Bootstrap.GetInstance();

            // unlock prompt
            if (bootstrap.Progress.IsLocked(UnlockableKey.RedGiant))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.RedGiant, false);
                Notifications.Post("Red Giant Unlocked", "Well done! you have unlocked Red Giant Stars.", true);
                ShowSparkleEffect(body);
            }

            // specific properties
            ((StarAppearanceController)body.AppearanceController).Color = bootstrap.Resources.Constants.DefaultRedGiantColors.Random().Colors[0];
            // Fixed values replace the star's own: density 0.02 and mass 2500. Size is then
            // computed at factor 5, the largest factor among the star transitions.
            body.SubType = SimpleBody.BodySubType.RedGiant;
            body.Density = 0.02f;
            body.Mass = 2500.0f;

            // update visually
            body.AppearanceController.CalculateSize(5.0f);
        }

        /// <summary>
        /// Blue giant in place. It returns early when the star already is one, and needs a
        /// StarAppearanceController.
        /// </summary>
        public static void TransformToBlueGiant(SimpleBody body)
        {
            if (body.SubType == SimpleBody.BodySubType.BlueGiant)
            {
                return;
            }

            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.BlueGiant))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.BlueGiant, false);
                Notifications.Post("Blue Giant Unlocked", "Well done! you have unlocked Blue Giant Stars.", true);
                ShowSparkleEffect(body);
            }

            ((StarAppearanceController)body.AppearanceController).Color = bootstrap.Resources.Constants.DefaultBlueGiantColors.Random().Colors[0];
            body.SubType = SimpleBody.BodySubType.BlueGiant;
            // Blue giants get the lowest density (0.01) and the highest mass (7500) of the star
            // transitions, with size factor 2.
            body.Density = 0.01f;
            body.Mass = 7500.0f;
            body.AppearanceController.CalculateSize(2.0f);
        }

        /// <summary>
        /// White dwarf in place. It returns early when the star already is one, and plays a
        /// supernova effect first.
        /// </summary>
        public static void TransformToWhiteDwarf(SimpleBody body)
        {
            if (body.SubType == SimpleBody.BodySubType.WhiteDwarf)
            {
                return;
            }

            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.WhiteDwarf))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.WhiteDwarf, false);
                Notifications.Post("White Dwarf Unlocked", "Well done! you have unlocked White Dwarf Stars.", true);
                ShowSparkleEffect(body);
            }

            // The supernova effect targets the star's transform and copies its current scale
            // before the star's size is recalculated below.
            var go = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.Supernova);
            var supernova = go.GetComponent<Supernova>();
            supernova.Target = body.transform;
            supernova.transform.localScale = body.transform.localScale;

            ((StarAppearanceController)body.AppearanceController).Color = bootstrap.Resources.Constants.DefaultWhiteDwarfColors.Random().Colors[0];
            body.SubType = SimpleBody.BodySubType.WhiteDwarf;
            // Density 1 and mass 3000, with size factor 2. This is the densest of the three star
            // results.
            body.Density = 1f;
            body.Mass = 3000;
            body.AppearanceController.CalculateSize(2.0f);
        }

        /// <summary>
        /// Spawns a separate black hole body that carries the star's mass, position and velocity,
        /// and shrinks the star to mass 1 without destroying it. The early return checks Type, not
        /// SubType, so it stops only when the body passed in is already a black hole.
        /// </summary>
        public static void TransformToBlackHole(SimpleBody body)
        {
            if (body.Type == SimpleBody.BodyType.BlackHole)
            {
                return;
            }

            Bootstrap bootstrap = Bootstrap.GetInstance();

            if (bootstrap.Progress.IsLocked(UnlockableKey.BlackHole))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.BlackHole, false);
                Notifications.Post("Black Hole Unlocked", "Well done! you have unlocked Black Holes.", true);
                ShowSparkleEffect(body);
            }

            // create blackhole, complete with its handlers, as the black hole body prefab builds it
            var blackHole = System.Array.Find(bootstrap.Resources.Prefabs.BodyPrefabs.FullList, p => p is resources.prefabs.bodies.BlackHoleBodyPrefab).GenerateImmediately();
            BriroDexExtensions.SetLayerRecursively(blackHole.gameObject, "Default");

            // transfer star properties to the blackhole
            blackHole.Mass = body.Mass;
            // Position goes to both the body's Position and its transform.
            blackHole.Position = body.transform.position;
            blackHole.transform.position = body.transform.position;
            blackHole.Velocity = body.Velocity;
            // Size is zeroed before OnLaunch and computed at factor 1 only after it.
            blackHole.AppearanceController.SetSize(0);
            blackHole.OnLaunch();
            blackHole.AppearanceController.CalculateSize(1.0f);

            // add blackhole into the game
            blackHole.transform.SetParent(bootstrap.Game.Universe, false);
            bootstrap.Game.Bodies.Add(blackHole);

            // decimate the star to a point
            body.Mass = 1f;
            // The star stays in the game with mass 1 and a size recalculated from it.
            body.AppearanceController.CalculateSize(1f);

            // follow the blackhole if the star was tracked
            var tracked = Bootstrap.GetInstance().Game.CameraController.FollowedObject;
            // The follow check happens after the black hole exists, so the camera can move
            // straight onto it.
            var wasTracking = tracked != null && tracked.GetInstanceID() == body.gameObject.GetInstanceID();

            if (wasTracking)
            {
                Bootstrap.GetInstance().Game.CameraController.FollowObject(blackHole.gameObject);
            }
        }

        /// <summary>
        /// Attaches and initializes a PlanetLifeHandler and sparkles on every call. No unlock flag
        /// is checked here.
        /// </summary>
        public static void AddLife(SimpleBody body)
        {
            PlanetLifeHandler lifeHandler = body.gameObject.AddComponent<PlanetLifeHandler>();
            lifeHandler.Initialize();

            ShowSparkleEffect(body);
        }

        /// <summary>
        /// Moves body1's sea level up by a random 0.05 to 0.1 when hasWater is true, and down by
        /// the same range otherwise. For example, 0.3 becomes between 0.35 and 0.4 with water, and
        /// between 0.2 and 0.25 without. No clamp is applied here. body1 must have a
        /// PlanetAppearanceController.
        /// </summary>
        public static void CalculateSeaLevel(bool hasWater, SimpleBody body1, SimpleBody body2)
        {
            var controller = (PlanetAppearanceController)body1.AppearanceController;

            if (hasWater)
            {
                controller.SeaLevel += Random.Range(0.05f, 0.1f);
            }
            else if (!hasWater)
            {
                controller.SeaLevel -= Random.Range(0.05f, 0.1f);
            }
        }
        
        /// <summary>
        /// Instantiates the sparkle prefab under the body, emits a burst of 25 particles from every
        /// particle system in it, and starts a coroutine on the body that removes the effect once
        /// the first system is empty.
        /// </summary>
        private static void ShowSparkleEffect(SimpleBody body)
        {
            // dirty hack as it was a sibling of star it was 1000 times to big on its own
            var go = Object.Instantiate(Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.SparkleParticles);
            // With worldPositionStays false, the prefab's local position, rotation and scale are
            // applied relative to the body, so the effect inherits the body's scale.
            go.transform.SetParent(body.transform, false);

            var systems = go.GetComponentsInChildren<ParticleSystem>();
            foreach (var sys in systems)
            {
                // Emit bursts 25 particles immediately, whatever the system's own emission
                // settings are.
                sys.Emit(25);
            }

            // Only the first system found is watched, and the object destroyed is the one that
            // system sits on. Because the coroutine runs on the body, it stops if the body is
            // destroyed or deactivated first.
            body.StartCoroutine(DestroyWhenParticlesAreGone(systems[0]));
        }
        
        private static IEnumerator DestroyWhenParticlesAreGone(ParticleSystem particles)
        {
            // If the count is already 0 on the first check, the object is destroyed without
            // waiting a frame.
            while (particles.particleCount > 0)
            {
                // The world rotation is reset every frame, so the parent body's rotation never
                // turns the emitter.
                particles.transform.rotation = Quaternion.Euler(-90, 0, 0);
                yield return new WaitForEndOfFrame();
            }

            Object.Destroy(particles.gameObject);
        }
    }
}
