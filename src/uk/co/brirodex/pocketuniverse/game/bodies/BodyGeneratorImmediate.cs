/*
 * Builds Unity GameObjects for celestial bodies (meteors, moons, planets, gas giants and stars)
 * and fills each with the values passed in. Moons, planets and gas giants start from a procedural
 * object made by the private Generate overloads, while meteors and stars are instantiated from a
 * randomly picked prefab. Each public generator seeds UnityEngine.Random and reads assets from
 * Bootstrap.GetInstance().Resources. It then wires destruction particles, a destruction handler,
 * an event handler and the body component together, and a separate roche object is created for it.
 * After copying the arguments onto the body, it sets up textures and appearance, moves the object
 * to the "Body Pool" layer, renames it and returns the body as a SimpleBody.
 */
using uk.co.brirodex.pocketuniverse.resources;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies {

    public static class BodyGeneratorImmediate {

        /// <summary>
        /// Creates the bare procedural body that Generate(bool) and GenerateGasGiant build on. It
        /// has spin, a trigger sphere collider, an empty mesh renderer and filter, journal, name
        /// overlay and trail components, but no mesh, materials or body component yet.
        /// </summary>
        private static GameObject Generate() {
            GameObject go = new GameObject("Generated Body");
            // The new object has no parent, so this places it at the world origin.
            go.transform.localPosition = Vector3.zero;
            BodySpin spin = go.AddComponent<BodySpin>();
            // Procedural bodies get Space.Self here. The meteor and star paths keep whatever their
            // prefab sets.
            spin.RotationSpace = Space.Self;
            SphereCollider collider = go.AddComponent<SphereCollider>();
            // A radius of 0.5 suits a body one unit across in local space, so scaling the
            // transform scales the collider with it. As a trigger it reports overlaps without a
            // physical collision response.
            collider.radius = 0.5f;
            collider.isTrigger = true;
            // Renderer and filter are added empty. The callers assign the mesh and materials
            // afterwards.
            go.AddComponent<MeshRenderer>();
            go.AddComponent<MeshFilter>();
            go.AddComponent<JournalEntryHandler>();
            go.AddComponent<BodyNameOverlay>();
            go.AddComponent<BodyTrail>();
            return go;
        }

        /// <summary>
        /// Adds the cube-sphere mesh and surface materials that the moon and planet generators need
        /// on top of Generate().
        /// </summary>
        private static GameObject Generate(bool atmosphere) {
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            GameObject go = Generate();
            MeshFilter filter = go.GetComponent<MeshFilter>();
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            
            filter.mesh = resources.Meshes.CubeSphere;
            // With atmosphere false the renderer gets one Planet material. With true it gets two:
            // Planet at index 0 and Atmosphere at index 1. Each is a new Material built from the
            // shared resource, so later per-body shader and texture changes stay on this body.
            renderer.materials = !atmosphere ? new[] {new Material(resources.Materials.Planet)} : new[] { new Material(resources.Materials.Planet), new Material(resources.Materials.Atmosphere) };

            // Only the surface material at index 0 gets ActivePlanetShader, and the atmosphere
            // material keeps its own. The callers apply their textures to index 0 for the same
            // reason.
            renderer.materials[0].shader = resources.Materials.ActivePlanetShader;

            return go;
        }

        /// <summary>
        /// Builds a meteor from a random rock or ice prefab instead of the procedural base. The
        /// prefab must already hold StandardDestructionHandler, MeteorBody,
        /// MeteorAppearanceController and BodySpin, because those are looked up rather than added.
        /// Colors, textures and controller settings used by the other generators are not part of
        /// this path.
        /// </summary>
        public static SimpleBody GenerateMeteor(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType,
            bool massModifierEnabled, float mass, bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked,
            bool positionLockedEditModifierEnabled, bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor,
            bool ringColorEditModifierEnabled, int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled) {

            // Seeding first gives the same sequence of UnityEngine.Random values for the rest of
            // this call whenever the seed is the same. The seed is also stored on the body further
            // down.
            Random.InitState(seed);
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            GameObject go;
            // Any subtype other than RockMeteor takes the ice model list.
            if (subType == SimpleBody.BodySubType.RockMeteor) {
                go = Object.Instantiate(resources.Prefabs.BodyPrefabs.RockMeteorBodyModels.Random());
            }
            else {
                go = Object.Instantiate(resources.Prefabs.BodyPrefabs.IceMeteorBodyModels.Random());
            }
            // Added by hand because this path skips Generate(), which adds JournalEntryHandler for
            // procedural bodies.
            go.AddComponent<JournalEntryHandler>();

            
            GameObject destruction = Object.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
            // worldPositionStays is false, so the particle object keeps its prefab-local position
            // and rotation relative to the meteor.
            destruction.transform.SetParent(go.transform, false);
            ParticleSystem destructionParticles = destruction.GetComponent<ParticleSystem>();


            // Only the event handler is added here. The destruction handler and the body come from
            // the prefab.
            MeteorEventHandler eventHandler = go.AddComponent<MeteorEventHandler>();
            StandardDestructionHandler destructionHandler = go.GetComponent<StandardDestructionHandler>();
            MeteorBody meteorBody = go.GetComponent<MeteorBody>();
            meteorBody.Type = type;
            // Type is assigned before Initialize so Initialize can see it. SubType and every other
            // value are only set below.
            meteorBody.Initialize(go.GetComponent<MeteorAppearanceController>(), eventHandler, destructionHandler, go.GetComponent<BodySpin>());

            // The roche object is not parented to the body, and only the destruction handler
            // receives its RocheLimitHandler. Unlike the star path, RocheLimitHandler.Initialize
            // is not called here.
            GameObject roche = Object.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = roche.GetComponent<RocheLimitHandler>();

            // Runs after the body is initialized and after both the particle system and the roche
            // handler exist, since it takes all three.
            destructionHandler.Initialize(meteorBody, destructionParticles, rocheLimitHandler);
            eventHandler.Initialize(meteorBody);

            // From here the arguments are copied onto the body. In each group the modifier flag
            // and the edit-modifier flag are set before the value, except repulsive gravity, whose
            // value comes first.
            meteorBody.Name = name;
            meteorBody.IsLaunched = isLaunched;
            meteorBody.CreatedAt = createdAt;
            meteorBody.SubType = subType;
            meteorBody.MassModifierEnabled = massModifierEnabled;
            meteorBody.MassEditModifierEnabled = massEditModifierEnabled;
            meteorBody.Mass = mass;
            meteorBody.DensityModifierEnabled = densityModifierEnabled;
            meteorBody.DensityEditModifierEnabled = densityEditModifierEnabled;
            meteorBody.Density = density;
            meteorBody.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            meteorBody.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            meteorBody.IsPositionLocked = isPositionLocked;
            meteorBody.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            meteorBody.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            meteorBody.SpinSpeed = spinSpeed;
            meteorBody.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            meteorBody.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            meteorBody.SpinAngle = spinAngle;
            meteorBody.RingColorModifierEnabled = ringColorModifierEnabled;
            meteorBody.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            meteorBody.RingColor = ringColor;
            meteorBody.Seed = seed;
            meteorBody.IsRepulsiveGravity = isRepulsiveGravity;
            meteorBody.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            meteorBody.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;

            // The event handler is initialized a second time here, now that every property holds
            // its final value.
            eventHandler.Initialize(meteorBody);
            
            // Appearance set-up comes after the properties are copied, so it reads their final
            // values. CalculateSize follows Initialize.
            meteorBody.AppearanceController.Initialize(meteorBody, 0);
            meteorBody.AppearanceController.CalculateSize(1.0f);

            // Runs after the particle child is parented, so that child is part of the hierarchy
            // the call receives. The roche object is not a child.
            LorriRioUtils.SetLayerRecursively(go, "Body Pool");

            return meteorBody;
        }

        /// <summary>
        /// Builds a moon on the procedural base with an atmosphere material always present. It uses
        /// a PlanetBody and a PlanetAppearanceController like GeneratePlanet, but takes a
        /// MoonEventHandler and base textures from the Moon list. colors must be non-null with at
        /// least one entry, because the controller takes colors[0].
        /// </summary>
        public static SimpleBody GenerateMoon(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType,
            bool massModifierEnabled, float mass, bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked,
            bool positionLockedEditModifierEnabled, bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor,
            bool ringColorEditModifierEnabled, ColorArray[] colors, ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, float seaLevel, float atmosphereThickness, Color cloudColor,
            Color lavaColor, Color iceColor, float temperature, float bumpStrength, float iceCapStrength, int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled) {

            Random.InitState(seed);
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            // true always gives two materials: surface at index 0 and atmosphere at index 1.
            GameObject go = Generate(true);
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();

            // The controller is added before the body so it can be passed to
            // planetBody.Initialize. It is itself initialized only once the texturer is filled.
            PlanetAppearanceController controller = go.AddComponent<PlanetAppearanceController>();

            GameObject destruction = Object.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
            destruction.transform.SetParent(go.transform, false);
            ParticleSystem destructionParticles = destruction.GetComponent<ParticleSystem>();

            // The procedural object has no destruction handler of its own, so one is added, unlike
            // the meteor prefab.
            StandardDestructionHandler destructionHandler = go.AddComponent<StandardDestructionHandler>();
            MoonEventHandler eventHandler = go.AddComponent<MoonEventHandler>();
            PlanetBody planetBody = go.AddComponent<PlanetBody>();
            planetBody.Type = type;
            // Type is set before Initialize. The event handler is initialized right after, once,
            // before any argument values are copied.
            planetBody.Initialize(controller, eventHandler, destructionHandler, go.GetComponent<BodySpin>());
            eventHandler.Initialize(planetBody);

            GameObject roche = Object.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = roche.GetComponent<RocheLimitHandler>();

            // Needs the initialized body, the particle system from the child and the roche
            // handler, so it follows all three.
            destructionHandler.Initialize(planetBody, destructionParticles, rocheLimitHandler);

            planetBody.Name = name;
            planetBody.IsLaunched = isLaunched;
            planetBody.CreatedAt = createdAt;
            planetBody.SubType = subType;
            planetBody.MassModifierEnabled = massModifierEnabled;
            planetBody.MassEditModifierEnabled = massEditModifierEnabled;
            planetBody.Mass = mass;
            planetBody.DensityModifierEnabled = densityModifierEnabled;
            planetBody.DensityEditModifierEnabled = densityEditModifierEnabled;
            planetBody.Density = density;
            planetBody.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            planetBody.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            planetBody.IsPositionLocked = isPositionLocked;
            planetBody.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            planetBody.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            planetBody.SpinSpeed = spinSpeed;
            planetBody.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            planetBody.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            planetBody.SpinAngle = spinAngle;
            planetBody.RingColorModifierEnabled = ringColorModifierEnabled;
            planetBody.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            planetBody.RingColor = ringColor;
            planetBody.Seed = seed;
            planetBody.IsRepulsiveGravity = isRepulsiveGravity;
            planetBody.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            planetBody.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            planetBody.ColorModifierEnabled = colorModifierEnabled;
            planetBody.ColorEditModifierEnabled = colorEditModifierEnabled;
            // The body keeps both the whole colors array and the single chosen color.
            planetBody.Colors = colors;
            planetBody.Color = color;

            // A texture 1 pixel wide and 512 tall. Nothing in this method writes its pixels.
            Texture2D mainTexture = new Texture2D(1, 512);
            // Moons draw from the Moon texture list whatever their subType.
            Texture2D baseTexture = resources.Textures.Moon.Random();
            // Detail[0] is always used, so the Detail list needs at least one entry.
            Texture2D detailTexture = resources.Textures.Detail[0];

            // CubeSphereMapped is paired with the CubeSphere mesh that Generate(bool) assigned.
            BodyTexturer texturer = go.AddComponent<BodyTexturer>();
            texturer.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);
            // List order fixes the indices used by ApplyTexture: 0 is the main texture, 1 the base
            // texture, 2 the detail texture. Reordering these Add calls changes which texture each
            // shader property gets.
            texturer.Textures.Add(mainTexture);
            texturer.Textures.Add(baseTexture);
            texturer.Textures.Add(detailTexture);
            // All three textures go onto the surface material at index 0. The atmosphere material
            // at index 1 gets none.
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);
            texturer.ApplyTexture(renderer.materials[0], "_DetailTex", 2);

            // Runs after the texturer holds its three textures. The appearance values below are
            // applied after Initialize, on top of what it sets up.
            controller.Initialize(planetBody, texturer, seed);

            controller.SeaLevel = seaLevel;
            controller.CloudColor = cloudColor;
            controller.LavaColor = lavaColor;
            controller.IceColor = iceColor;

            // Temperature is stored on the body, not on the controller.
            planetBody.Temperature = temperature;
            // The controller takes colors[0] rather than the color argument that GeneratePlanet
            // uses. An empty colors array throws here.
            controller.ColorArray = colors[0];
            controller.AtmosphereThickness = atmosphereThickness;
            
            LorriRioUtils.SetLayerRecursively(go, "Body Pool");
            // The object name is the prefix plus the given name, so name "Alpha" gives "Moon:
            // Alpha".
            go.name = "Moon: " + name;

            return planetBody;
        }

        /// <summary>
        /// Same construction as GenerateMoon with three differences. The atmosphere argument
        /// decides whether the Atmosphere material is added, the event handler is a
        /// PlanetEventHandler, and the base texture comes from the list GetPlanetTextureArray picks
        /// for subType. The controller then gets the color argument rather than colors[0].
        /// </summary>
        public static SimpleBody GeneratePlanet(long createdAt, bool isLaunched, string name, bool atmosphere, SimpleBody.BodyType type, SimpleBody.BodySubType subType, 
            bool massModifierEnabled, float mass, bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, 
            bool positionLockedEditModifierEnabled, bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, 
            bool ringColorEditModifierEnabled, ColorArray[] colors, ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, float seaLevel, float atmosphereThickness, Color cloudColor, 
            Color lavaColor, Color iceColor, float temperature, float bumpStrength, float iceCapStrength, int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled) {

            // Seeding precedes every random pick below, including the base texture, so the same
            // seed and subType pick the same texture list entry sequence.
            Random.InitState(seed);
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            // With atmosphere false the renderer has one material, so the texture calls below
            // touch index 0 only.
            GameObject go = Generate(atmosphere);
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();

            PlanetAppearanceController controller = go.AddComponent<PlanetAppearanceController>();

            GameObject destruction = Object.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
            destruction.transform.SetParent(go.transform, false);
            ParticleSystem destructionParticles = destruction.GetComponent<ParticleSystem>();
            
            StandardDestructionHandler destructionHandler = go.AddComponent<StandardDestructionHandler>();



            PlanetEventHandler eventHandler = go.AddComponent<PlanetEventHandler>();
            PlanetBody planetBody = go.AddComponent<PlanetBody>();
            planetBody.Type = type;
            planetBody.Initialize(controller, eventHandler, destructionHandler, go.GetComponent<BodySpin>());
            // The event handler is initialized once, directly after the body and before the
            // property values are copied.
            eventHandler.Initialize(planetBody);

            GameObject roche = Object.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = roche.GetComponent<RocheLimitHandler>();
            
            destructionHandler.Initialize(planetBody, destructionParticles, rocheLimitHandler);

            planetBody.Name = name;
            planetBody.IsLaunched = isLaunched;
            planetBody.CreatedAt = createdAt;
            planetBody.SubType = subType;
            planetBody.MassModifierEnabled = massModifierEnabled;
            planetBody.MassEditModifierEnabled = massEditModifierEnabled;
            planetBody.Mass = mass;
            planetBody.DensityModifierEnabled = densityModifierEnabled;
            planetBody.DensityEditModifierEnabled = densityEditModifierEnabled;
            planetBody.Density = density;
            planetBody.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            planetBody.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            planetBody.IsPositionLocked = isPositionLocked;
            planetBody.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            planetBody.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            planetBody.SpinSpeed = spinSpeed;
            planetBody.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            planetBody.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            planetBody.SpinAngle = spinAngle;
            planetBody.RingColorModifierEnabled = ringColorModifierEnabled;
            planetBody.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            planetBody.RingColor = ringColor;
            planetBody.Seed = seed;
            planetBody.IsRepulsiveGravity = isRepulsiveGravity;
            planetBody.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            planetBody.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            planetBody.ColorModifierEnabled = colorModifierEnabled;
            planetBody.ColorEditModifierEnabled = colorEditModifierEnabled;
            planetBody.Colors = colors;
            planetBody.Color = color;

            Texture2D mainTexture = new Texture2D(1, 512);
            // subType must be one of the nine subtypes GetPlanetTextureArray maps; any other
            // returns null from it.
            Texture2D baseTexture = GetPlanetTextureArray(subType).Random();
            Texture2D detailTexture = resources.Textures.Detail[0];

            BodyTexturer texturer = go.AddComponent<BodyTexturer>();
            texturer.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);
            texturer.Textures.Add(mainTexture);
            texturer.Textures.Add(baseTexture);
            texturer.Textures.Add(detailTexture);
            // Same index-to-property mapping as in the moon path, all on the surface material.
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);
            texturer.ApplyTexture(renderer.materials[0], "_DetailTex", 2);

            controller.Initialize(planetBody, texturer, seed);

            controller.SeaLevel = seaLevel;
            controller.CloudColor = cloudColor;
            controller.LavaColor = lavaColor;
            controller.IceColor = iceColor;
            

            planetBody.Temperature = temperature;
            // Here the controller takes the single color argument.
            controller.ColorArray = color;
            controller.AtmosphereThickness = atmosphereThickness;
            // The layer is set before renaming, as in the other generators.
            LorriRioUtils.SetLayerRecursively(go, "Body Pool");
            go.name = "Planet: " + name;

            return planetBody;
        }

        /// <summary>
        /// Builds a gas giant on Generate() but chooses its own materials and mesh instead of
        /// Generate(bool). It always has two materials, surface and Atmosphere, on a SimpleSphere,
        /// and the ActivePlanetShader swap is not applied. Body Color and controller ColorArray
        /// both take colors[0], so colors needs at least one entry.
        /// </summary>
        public static SimpleBody GenerateGasGiant(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass, bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled, bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors, ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, bool layersModifierEnabled, int layers, bool layersEditModifierEnabled, float turbulence, float turbulenceSpeed, float temperature, int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled) {
            Random.InitState(seed);
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            GameObject go = Generate();
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            MeshFilter filter = go.GetComponent<MeshFilter>();

            // Special selects the ExtraBodyGasGiant material and every other subtype uses
            // GasGiant. Atmosphere is at index 1 in both cases.
            if (subType == SimpleBody.BodySubType.Special) renderer.materials = new[] { new Material(resources.Materials.ExtraBodyGasGiant), new Material(resources.Materials.Atmosphere) };
            else renderer.materials = new[] { new Material(resources.Materials.GasGiant), new Material(resources.Materials.Atmosphere) };

            // Generate() assigned no mesh, so this is the first one. It pairs with the
            // SimpleSphereMapped texturer mapping below.
            filter.mesh = resources.Meshes.SimpleSphere;

            // Controller, destruction handler and event handler all exist before the body, because
            // gasGiant.Initialize takes them.
            GasGiantAppearanceController controller = go.AddComponent<GasGiantAppearanceController>();
            StandardDestructionHandler destructionHandler = go.AddComponent<StandardDestructionHandler>();
            GasGiantEventHandler eventHandler = go.AddComponent<GasGiantEventHandler>();

            // Gas giants use their own destruction particle prefab instead of the planet one.
            GameObject destruction = Object.Instantiate(resources.Prefabs.BodyPrefabs.GasGiantDestructionParticles);
            destruction.transform.SetParent(go.transform, false);
            ParticleSystem destructionParticles = destruction.GetComponent<ParticleSystem>();

            GasGiantBody gasGiant = go.AddComponent<GasGiantBody>();
            gasGiant.Type = type;
            gasGiant.Initialize(controller, eventHandler, destructionHandler, go.GetComponent<BodySpin>());

            GameObject roche = Object.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = roche.GetComponent<RocheLimitHandler>();
            
            destructionHandler.Initialize(gasGiant, destructionParticles, rocheLimitHandler);
            // Here the event handler is initialized after the destruction handler, once, before
            // the values are copied.
            eventHandler.Initialize(gasGiant);

            gasGiant.Name = name;
            gasGiant.IsLaunched = isLaunched;
            gasGiant.CreatedAt = createdAt;
            gasGiant.SubType = subType;
            gasGiant.MassModifierEnabled = massModifierEnabled;
            gasGiant.MassEditModifierEnabled = massEditModifierEnabled;
            gasGiant.Mass = mass;
            gasGiant.DensityModifierEnabled = densityModifierEnabled;
            gasGiant.DensityEditModifierEnabled = densityEditModifierEnabled;
            gasGiant.Density = density;
            gasGiant.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            gasGiant.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            gasGiant.IsPositionLocked = isPositionLocked;
            gasGiant.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            gasGiant.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            gasGiant.SpinSpeed = spinSpeed;
            gasGiant.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            gasGiant.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            gasGiant.SpinAngle = spinAngle;
            gasGiant.RingColorModifierEnabled = ringColorModifierEnabled;
            gasGiant.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            gasGiant.RingColor = ringColor;
            gasGiant.Seed = seed;
            gasGiant.IsRepulsiveGravity = isRepulsiveGravity;
            gasGiant.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            gasGiant.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            gasGiant.ColorModifierEnabled = colorModifierEnabled;
            gasGiant.ColorEditModifierEnabled = colorEditModifierEnabled;
            gasGiant.Colors = colors;
            // Color comes from the first entry of colors.
            gasGiant.Color = colors[0];
            // Layers is set before its two flags, the reverse of most groups above.
            gasGiant.Layers = layers;
            gasGiant.LayersModifierEnabled = layersModifierEnabled;
            gasGiant.LayersEditModifierEnabled = layersEditModifierEnabled;

            Texture2D mainTexture = new Texture2D(1, 512);
            // Base textures come from the GasGiant list for every subtype.
            Texture2D baseTexture = resources.Textures.GasGiant.Random();

            BodyTexturer texturer = go.AddComponent<BodyTexturer>();
            // Only two textures are used here: main at index 0 and base at index 1. There is no
            // detail texture.
            texturer.Initialize(BodyTexturer.CoordinateMapping.SimpleSphereMapped);
            texturer.Textures.Add(mainTexture);
            texturer.Textures.Add(baseTexture);
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);

            // Runs after both textures are in the texturer, with the seed used for
            // Random.InitState above.
            controller.Initialize(gasGiant, texturer, seed);
            

            gasGiant.Temperature = temperature;
            controller.ColorArray = colors[0];
            // Turbulence and its speed go only to the controller and are not stored on the body.
            controller.Turbulence = turbulence;
            controller.TurbulenceSpeed = turbulenceSpeed;

            LorriRioUtils.SetLayerRecursively(go, "Body Pool");
            // The name prefix is "Gas Giant: ", so name "Beta" gives "Gas Giant: Beta".
            go.name = "Gas Giant: " + name;

            return gasGiant;
        }

        /// <summary>
        /// Builds a star from a random star prefab that must already contain
        /// StarAppearanceController, StarBody and BodySpin. Its destruction particles come from the
        /// controller, and the roche handler is initialized with the controller's RocheParticles. A
        /// Goldilocks zone visualizer is attached as a hidden child and handed to the controller.
        /// colors[0] must exist and itself hold at least one color.
        /// </summary>
        public static SimpleBody GenerateStar(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType,
            bool massModifierEnabled, float mass, bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked,
            bool positionLockedEditModifierEnabled, bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, 
            bool ringColorEditModifierEnabled, ColorArray[] colors, ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, bool lightIntensityModifierEnabled, float lightIntensityModifier, bool lightIntensityEditModifierEnabled, bool temperatureModifierEnabled, float temperature, bool temperatureEditModifierEnabled, int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled) {

            Random.InitState(seed);
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            GameObject go = Object.Instantiate(resources.Prefabs.BodyPrefabs.StarBodyModels.Random());
            // JournalEntryHandler, BodyTrail and BodyNameOverlay are added by hand here because
            // the prefab path skips Generate().
            go.AddComponent<JournalEntryHandler>();
            StarAppearanceController controller = go.GetComponent<StarAppearanceController>();

            // Both handlers are added here, whereas the meteor path takes its destruction handler
            // from the prefab.
            StandardDestructionHandler destructionHandler = go.AddComponent<StandardDestructionHandler>();
            StarEventHandler eventHandler = go.AddComponent<StarEventHandler>();

            go.AddComponent<BodyTrail>();
            go.AddComponent<BodyNameOverlay>();

            StarBody star = go.GetComponent<StarBody>();
            // Type and SubType are set before Initialize, so Initialize already sees them.
            star.Type = type;
            star.SubType = subType;
            star.Initialize(controller, eventHandler, destructionHandler, go.GetComponent<BodySpin>());

            GameObject roche = Object.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = roche.GetComponent<RocheLimitHandler>();
            
            // The destruction handler gets the controller's DestructionParticles instead of a
            // newly instantiated particle prefab.
            destructionHandler.Initialize(star, controller.DestructionParticles, rocheLimitHandler);
            // Only the star path initializes the RocheLimitHandler itself, with the star and the
            // controller's RocheParticles.
            rocheLimitHandler.Initialize(star, controller.RocheParticles);

            GameObject gozv = Object.Instantiate(resources.Prefabs.BodyPrefabs.GoldilocksZoneVisualizer);
            // worldPositionStays is false, so the visualizer sits at its prefab-local offset
            // relative to the star.
            gozv.transform.SetParent(go.transform, false);
            uk.co.brirodex.pocketuniverse.resources.prefabs.GoldilocksZoneVisualizer visualizer =
                gozv.GetComponent<uk.co.brirodex.pocketuniverse.resources.prefabs.GoldilocksZoneVisualizer>();
            visualizer.Body = star;


            // The visualizer starts inactive, and nothing in this method activates it.
            gozv.gameObject.SetActive(false);
            


            // Initialized once, before the argument values are copied onto the star.
            eventHandler.Initialize(star);

            star.Name = name;
            star.IsLaunched = isLaunched;
            star.CreatedAt = createdAt;
            star.MassModifierEnabled = massModifierEnabled;
            star.MassEditModifierEnabled = massEditModifierEnabled;
            star.Mass = mass;
            star.DensityModifierEnabled = densityModifierEnabled;
            star.DensityEditModifierEnabled = densityEditModifierEnabled;
            star.Density = density;
            star.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            star.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            star.IsPositionLocked = isPositionLocked;
            star.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            star.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            star.SpinSpeed = spinSpeed;
            star.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            star.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            star.SpinAngle = spinAngle;
            star.RingColorModifierEnabled = ringColorModifierEnabled;
            star.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            star.RingColor = ringColor;
            star.Seed = seed;
            star.IsRepulsiveGravity = isRepulsiveGravity;
            star.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            star.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            // This first appearance set-up, via star.AppearanceController with 0, runs before
            // temperature and colors are set. The second, controller.Initialize with seed and
            // visualizer, runs after them.
            star.AppearanceController.Initialize(star, 0);




            // Temperature goes through SetTemperature, before its flags. The other generators
            // assign Temperature directly.
            star.SetTemperature(temperature);
            star.TemperatureModifierEnabled = temperatureModifierEnabled;
            star.TemperatureEditModifierEnabled = temperatureEditModifierEnabled;
            star.ColorModifierEnabled = colorModifierEnabled;
            star.ColorEditModifierEnabled = colorEditModifierEnabled;
            star.Colors = colors;
            star.Color = colors[0];
            // Runs after temperature and colors are on the star, and is the point where the
            // visualizer reaches the controller.
            controller.Initialize(star, seed, visualizer);
            star.LightIntensityModifier = lightIntensityModifier;
            star.LightIntensityModifierEnabled = lightIntensityModifierEnabled;
            star.LightIntensityEditModifierEnabled = lightIntensityEditModifierEnabled;
            // Takes the first color inside colors[0]: with colors[0].Colors = {c0, c1} the
            // controller gets c0. An empty Colors array throws here.
            controller.Color = colors[0].Colors[0];
            // The layer and name are set last, as in the other generators.
            BriroDexExtensions.SetLayerRecursively(go, "Body Pool");
            go.name = "Star: " + name;

            return star;
        }

        /// <summary>
        /// Maps a planet subtype to its texture list in the loaded resources, and GeneratePlanet
        /// uses it to pick a base texture. Each case reads Bootstrap.GetInstance() again. For
        /// example, Terra returns the Terrestrial list.
        /// </summary>
        public static Texture2D[] GetPlanetTextureArray(SimpleBody.BodySubType type) {

            switch (type) {
                case SimpleBody.BodySubType.Rocky:
                    return Bootstrap.GetInstance().Resources.Textures.Rocky;
                case SimpleBody.BodySubType.Terra:
                    return Bootstrap.GetInstance().Resources.Textures.Terrestrial;
                case SimpleBody.BodySubType.Desert:
                    return Bootstrap.GetInstance().Resources.Textures.Desert;
                case SimpleBody.BodySubType.Swamp:
                    return Bootstrap.GetInstance().Resources.Textures.Swamp;
                case SimpleBody.BodySubType.Tundra:
                    return Bootstrap.GetInstance().Resources.Textures.Tundra;
                case SimpleBody.BodySubType.Ice:
                    return Bootstrap.GetInstance().Resources.Textures.Ice;
                case SimpleBody.BodySubType.Lava:
                    return Bootstrap.GetInstance().Resources.Textures.Lava;
                case SimpleBody.BodySubType.Ocean:
                    return Bootstrap.GetInstance().Resources.Textures.Ocean;
                case SimpleBody.BodySubType.Alien:
                    return Bootstrap.GetInstance().Resources.Textures.Alien;
                // Any subtype not listed, such as RockMeteor or Special, gives null.
                default:
                    return null;
            }
        }

        public static void GenerateTerrestrialPlanet() { }
    }

}
