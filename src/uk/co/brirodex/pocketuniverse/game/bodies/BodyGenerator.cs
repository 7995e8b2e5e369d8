/*
 * Builds the game objects for meteors, moons, planets, gas giants and stars as Unity coroutines.
 * The coroutines spread their work over many end-of-frame waits and then hand the finished body to
 * a callback. Moons, planets and gas giants start from a bare object made by the shared
 * GenerateAsync, which adds spin, collider, renderer, filter, journal, trail and name overlay.
 * Meteors and stars instead clone a random prefab model that already carries their body and
 * appearance components. Each type-specific coroutine seeds Unity's shared random generator, links
 * the body with its destruction and event handlers, copies the caller's saved values onto the
 * body, sets up textures or appearance, resets the layer and then invokes the callback. Every
 * coroutine runs through Bootstrap.GetInstance(), whose Resources container supplies the prefabs,
 * meshes, materials and textures.
 */
using System.Collections;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Holds no state of its own; each method reads shared resources through
    /// Bootstrap.GetInstance(). The public Generate methods only start a coroutine and return
    /// before any object exists, so callers get the result solely through the callback.
    /// </summary>
    public static class BodyGenerator
    {
        #region Common functions
        /// <summary>
        /// Creates the bare object shared by moons, planets and gas giants by adding one component
        /// per end-of-frame wait. The callback runs only after eight such waits. The renderer and
        /// filter are left without materials or mesh, so whatever receives the object has to assign
        /// them.
        /// </summary>
        static IEnumerator GenerateAsync(UnityAction<GameObject> callback)
        {
            GameObject obj = new GameObject("Generated Body");
            // NameToLayer returns -1 when the project defines no layer with this name, so the
            // layer settings must contain it for this assignment to place the object correctly.
            obj.layer = LayerMask.NameToLayer("Body Pool");
            // The object has no parent yet, so its local position equals its world position and it
            // starts at the scene origin.
            obj.transform.localPosition = Vector3.zero;

            //Required for other components such as gravity body, orbital path, etc
            yield return new WaitForEndOfFrame();
            // Space.Self is Unity's local-axes option, so the spin component is set to work about
            // the body's own axes rather than the world axes.
            var simpleSpin = obj.AddComponent<BodySpin>();
            simpleSpin.RotationSpace = Space.Self;

            //Required for gravity body, tapping on body
            yield return new WaitForEndOfFrame();
            var collider = obj.AddComponent<SphereCollider>();
            // A radius of 0.5 makes the collider one unit across at a scale of 1. As a trigger it
            // reports overlaps without producing a physical collision response.
            collider.radius = 0.5f;
            collider.isTrigger = true;

            //Required for initializing the mesh and texture
            yield return new WaitForEndOfFrame();
            obj.AddComponent<MeshRenderer>();

            //Required for initializing the mesh and texture
            yield return new WaitForEndOfFrame();
            obj.AddComponent<MeshFilter>();

            //Required for registering a body into the journal
            yield return new WaitForEndOfFrame();
            // The journal handler is added in every bare body. Meteors and stars add their own
            // copy, since they skip this method.
            obj.AddComponent<JournalEntryHandler>();

            yield return new WaitForEndOfFrame();
            obj.AddComponent<BodyTrail>();

            yield return new WaitForEndOfFrame();
            obj.AddComponent<BodyNameOverlay>();

            yield return new WaitForEndOfFrame();
            // Runs only once every component above exists. GenerateAsync(bool, ...) depends on the
            // MeshFilter and MeshRenderer already being present when this callback fires.
            callback(obj);
        }

        /// <summary>
        /// Wraps the bare generator and fills in the mesh and materials. With atmosphere false the
        /// renderer gets a single planet material; with true it gets the planet material in slot 0
        /// and an atmosphere material in slot 1. Because it yields on the inner coroutine, this
        /// coroutine ends only after the lambda, and therefore the caller's callback, has run.
        /// </summary>
        static IEnumerator GenerateAsync(bool atmosphere, UnityAction<GameObject> callback)
        {
            yield return Bootstrap.GetInstance().StartCoroutine(GenerateAsync((obj) =>
            {
                // The lambda runs at the end of the inner coroutine, after its last wait, so all
                // bare components can be fetched here.
                ResourcesContainer resources = Bootstrap.GetInstance().Resources;
                MeshFilter filter = obj.GetComponent<MeshFilter>();
                MeshRenderer renderer = obj.GetComponent<MeshRenderer>();

                // Moons and planets keep this CubeSphere mesh, which matches the CubeSphereMapped
                // texture mapping they choose later. The gas giant path replaces both the mesh and
                // the materials.
                filter.mesh = resources.Meshes.CubeSphere;

                if (!atmosphere)
                {
                    // Each body gets new Material copies of the shared resource materials. Later
                    // per-body shader and texture changes therefore stay on this body and do not
                    // alter the resource assets or other bodies.
                    renderer.materials = new Material[] { new Material(resources.Materials.Planet) };
                }
                else
                {
                    renderer.materials = new Material[] { new Material(resources.Materials.Planet), new Material(resources.Materials.Atmosphere) };
                }
                // Renderer.materials returns the renderer's own material instances, so changing
                // element 0 swaps the shader only on the planet surface slot. The atmosphere
                // material in slot 1, when present, keeps its shader.
                renderer.materials[0].shader = resources.Materials.ActivePlanetShader;
                callback(obj);
            }));
        }
        #endregion

        #region Meteor
        /// <summary>
        /// Starts the meteor coroutine and returns at once; the finished MeteorBody arrives through
        /// callback. This path instantiates a prefab model instead of building on GenerateAsync.
        /// </summary>
        public static void GenerateMeteorAsync(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            Bootstrap.GetInstance().StartCoroutine(GenerateMeteorCoroutine(createdAt, isLaunched, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, isPositionLocked,
                positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled,
                seed, repulsiveGravityModifierEnabled, isRepulsiveGravity, repulsiveGravityEditModifierEnabled, callback));
        }

        /// <summary>
        /// Builds a meteor from a random rock or ice model prefab. The prefab must already carry
        /// MeteorBody, StandardDestructionHandler, MeteorAppearanceController and BodySpin, because
        /// those are fetched with GetComponent, which yields null when absent. Here it only adds
        /// the journal handler, the event handler and the destruction particle child.
        /// </summary>
        static IEnumerator GenerateMeteorCoroutine(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            // Resets Unity's shared random generator to the body's seed. The model pick below runs
            // before the first yield, so no other coroutine can advance the generator between
            // seeding and that pick.
            Random.InitState(seed);
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            GameObject obj;
            // Any subtype other than RockMeteor gets an ice model, not only an ice subtype.
            if (subType == SimpleBody.BodySubType.RockMeteor)
            {
                obj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RockMeteorBodyModels.Random());
            }
            else
            {
                obj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.IceMeteorBodyModels.Random());
            }

            // The layer is set now and again near the end. The destruction particles are parented
            // only after this call, and the final recursive call covers that child as well.
            BriroDexExtensions.SetLayerRecursively(obj, "Body Pool");
            obj.AddComponent<JournalEntryHandler>();

            yield return new WaitForEndOfFrame();
            // Each body gets its own particle instance. SetParent with worldPositionStays false
            // keeps the prefab's local offset relative to the meteor, so the particles move with
            // it.
            var destructionParticlesObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);

            destructionParticlesObj.transform.SetParent(obj.transform, false);

            var destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();

            yield return new WaitForEndOfFrame();
            var eventHandler = obj.AddComponent<MeteorEventHandler>();

            yield return new WaitForEndOfFrame();
            // Taken from the prefab rather than added. A model prefab lacking this component
            // leaves the variable null, and the Initialize call further down then fails.
            var destructionHandler = obj.GetComponent<StandardDestructionHandler>();

            var body = obj.GetComponent<MeteorBody>();
            body.Type = type;
            body.SubType = subType;

            // Links the body with its appearance controller, event handler, destruction handler
            // and spin. The destruction handler itself is initialized only further down, once the
            // Roche handler exists.
            body.Initialize(obj.GetComponent<MeteorAppearanceController>(), eventHandler, destructionHandler, obj.GetComponent<BodySpin>());

            yield return new WaitForEndOfFrame();
            // The Roche handler object is instantiated at the scene root, not parented to the
            // meteor, and is passed to the destruction handler by reference only.
            var rocheHandlerObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            var rocheHandler = rocheHandlerObj.GetComponent<RocheLimitHandler>();

            destructionHandler.Initialize(body, destructionParticles, rocheHandler);

            // The event handler receives the body here and again after the saved values have been
            // copied onto it.
            eventHandler.Initialize(body);

            yield return new WaitForEndOfFrame();

            //----Modifyable values

            body.Name = name;
            // Restores a body's saved state. Each value is paired with a ...ModifierEnabled and
            // ...EditModifierEnabled flag, and most values are assigned after their two flags.
            // Seed stores the same seed that drove the model pick above.
            body.IsLaunched = isLaunched;
            body.CreatedAt = createdAt;
            body.MassModifierEnabled = massModifierEnabled;
            body.MassEditModifierEnabled = massEditModifierEnabled;
            body.Mass = mass;
            body.DensityModifierEnabled = densityModifierEnabled;
            body.DensityEditModifierEnabled = densityEditModifierEnabled;
            body.Density = density;
            body.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            body.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            body.IsPositionLocked = isPositionLocked;
            body.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            body.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            body.SpinSpeed = spinSpeed;
            body.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            body.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            body.SpinAngle = spinAngle;
            body.RingColorModifierEnabled = ringColorModifierEnabled;
            body.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            body.RingColor = ringColor;
            // The same seed passed to Random.InitState is kept on the body, so the stored body
            // carries the value that chose its model.
            body.Seed = seed;
            body.IsRepulsiveGravity = isRepulsiveGravity;
            body.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            body.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;

            eventHandler.Initialize(body);
            // The appearance controller is initialized only after all values are set. It is then
            // asked to calculate its size with an argument of 1.
            body.AppearanceController.Initialize(body);
            body.AppearanceController.CalculateSize(1f);

            yield return new WaitForEndOfFrame();

            // Reapplies the layer after the particle child has been attached, so the whole
            // hierarchy ends up on the body pool layer before the callback fires.
            LorriRioUtils.SetLayerRecursively(obj, "Body Pool");

            //Send complete event
            callback(body);
        }
        #endregion

        #region Moon
        /// <summary>
        /// Moons always request the atmosphere layout (true), so their renderer has both the planet
        /// slot and the atmosphere slot. The moon coroutine starts from inside the bare object's
        /// callback and receives that object as obj.
        /// </summary>
        public static void GenerateMoonAsync(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, float seaLevel, float atmosphereThickness, Color cloudColor, Color lavaColor, Color iceColor, float temperature, float bumpStrength, float iceCapStrength,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            Bootstrap.GetInstance().StartCoroutine(GenerateAsync(true, (obj) =>
            {
                Bootstrap.GetInstance().StartCoroutine(GenerateMoonCoroutine(createdAt, isLaunched, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, isPositionLocked,
                    positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled,
                    colors, color, colorModifierEnabled, colorEditModifierEnabled, seaLevel, atmosphereThickness, cloudColor, lavaColor, iceColor, temperature, bumpStrength, iceCapStrength, seed, repulsiveGravityModifierEnabled, isRepulsiveGravity, repulsiveGravityEditModifierEnabled,
                    callback, obj));
            }));
        }

        /// <summary>
        /// Turns the prepared bare object into a moon. It adds a PlanetAppearanceController,
        /// destruction particles, destruction handler, MoonEventHandler and PlanetBody, then copies
        /// saved values. After that it builds a three-texture surface on material slot 0 and
        /// initializes the view with body, texturer and seed.
        /// </summary>
        static IEnumerator GenerateMoonCoroutine(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, float seaLevel, float atmosphereThickness, Color cloudColor, Color lavaColor, Color iceColor, float temperature, float bumpStrength, float iceCapStrength,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback, GameObject obj)
        {
            // Seeds Unity's shared generator with the body's seed before the random moon texture
            // is drawn further down.
            Random.InitState(seed);

            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            // The renderer already has its planet and atmosphere materials from
            // GenerateAsync(true, ...). Slot 0 is the one textured below.
            var renderer = obj.GetComponent<MeshRenderer>();

            // The appearance controller is added first but initialized last, once the body values
            // and the texturer are ready.
            PlanetAppearanceController view = obj.AddComponent<PlanetAppearanceController>();

            yield return new WaitForEndOfFrame();
            var destructionParticlesObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);

            // Parented with worldPositionStays false, so the particle child keeps its prefab-local
            // offset and follows the moon.
            destructionParticlesObj.transform.SetParent(obj.transform, false);

            var destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            yield return new WaitForEndOfFrame();

            StandardDestructionHandler destructionHandler = obj.AddComponent<StandardDestructionHandler>();

            yield return new WaitForEndOfFrame();
            MoonEventHandler eventHandler = obj.AddComponent<MoonEventHandler>();

            yield return new WaitForEndOfFrame();
            // Moons use PlanetBody together with a moon-specific event handler, unlike planets,
            // which use PlanetEventHandler.
            PlanetBody body = obj.AddComponent<PlanetBody>();

            yield return new WaitForEndOfFrame();
            body.Type = type;
            body.SubType = subType;
            // Type and SubType are set before Initialize, which links the body to the view, event
            // handler, destruction handler and the BodySpin added by GenerateAsync.
            body.Initialize(view, eventHandler, destructionHandler, obj.GetComponent<BodySpin>());

            yield return new WaitForEndOfFrame();
            // The event handler and destruction handler receive the body only after
            // body.Initialize has linked them, reversing the order used for gas giants.
            eventHandler.Initialize(body);

            var rocheHandlerObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            var rocheHandler = rocheHandlerObj.GetComponent<RocheLimitHandler>();

            // The destruction handler needs the body, this moon's own particle child and the
            // unparented Roche handler together.
            destructionHandler.Initialize(body, destructionParticles, rocheHandler);

            yield return new WaitForEndOfFrame();

            //----Modifyable values

            body.Name = name;
            // Restores the saved state, pairing each value with its ...ModifierEnabled and
            // ...EditModifierEnabled flags. Unlike gas giants and stars, Color here takes the
            // separate color argument rather than the first entry of colors.
            body.IsLaunched = isLaunched;
            body.CreatedAt = createdAt;
            body.MassModifierEnabled = massModifierEnabled;
            body.MassEditModifierEnabled = massEditModifierEnabled;
            body.Mass = mass;
            body.DensityModifierEnabled = densityModifierEnabled;
            body.DensityEditModifierEnabled = densityEditModifierEnabled;
            body.Density = density;
            body.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            body.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            body.IsPositionLocked = isPositionLocked;
            body.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            body.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            body.SpinSpeed = spinSpeed;
            body.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            body.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            body.SpinAngle = spinAngle;
            body.RingColorModifierEnabled = ringColorModifierEnabled;
            body.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            body.RingColor = ringColor;
            body.Seed = seed;
            body.IsRepulsiveGravity = isRepulsiveGravity;
            body.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            body.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            body.ColorModifierEnabled = colorModifierEnabled;
            body.ColorEditModifierEnabled = colorEditModifierEnabled;
            body.Colors = colors;
            body.Color = color;

            yield return new WaitForEndOfFrame();

            //Create a new texture which will be the final applied surface of the planet
            Texture2D mainTex = new Texture2D(1, 512);
            yield return new WaitForEndOfFrame();

            //Select a random body texture to use from the texture pack
            Texture2D secondaryTex = resources.Textures.Moon.Random();
            // Always the first detail texture, with no random pick, so resources.Textures.Detail
            // must hold at least one entry.
            Texture2D detailTex = resources.Textures.Detail[0];
            yield return new WaitForEndOfFrame();

            //Add the body texturer
            BodyTexturer texturer = obj.AddComponent<BodyTexturer>();
            // CubeSphereMapped matches the CubeSphere mesh assigned in GenerateAsync. Gas giants
            // use SimpleSphereMapped to match their own mesh.
            texturer.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);
            yield return new WaitForEndOfFrame();

            //Add the textures to the texturer
            texturer.Textures.Add(mainTex);
            // List position sets the index ApplyTexture uses below: mainTex is 0, secondaryTex 1
            // and detailTex 2. Reordering these adds would bind the wrong texture to each shader
            // property.
            texturer.Textures.Add(secondaryTex);
            texturer.Textures.Add(detailTex);

            //Apply the textures with their respective names/slots
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            // Each call binds one list index to a named shader property on material slot 0 only.
            // The atmosphere material in slot 1 receives none of these textures.
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);
            texturer.ApplyTexture(renderer.materials[0], "_DetailTex", 2);

            yield return new WaitForEndOfFrame();

            //Initialize the view with the body, texturer and seed
            view.Initialize(body, texturer, seed);

            // Appearance values are assigned after view.Initialize has the body and texturer.
            // Temperature is stored on the body while the rest go to the view.
            view.SeaLevel = seaLevel;
            view.CloudColor = cloudColor;
            view.LavaColor = lavaColor;
            view.IceColor = iceColor;
            body.Temperature = temperature;
            // The view gets the same ColorArray that was stored on body.Color above.
            view.ColorArray = color;
            view.AtmosphereThickness = atmosphereThickness;

            yield return new WaitForEndOfFrame();

            // Final recursive layer pass, which also covers the particle child added after
            // GenerateAsync set the root's layer.
            LorriRioUtils.SetLayerRecursively(obj, "Body Pool");

            // The scene object name gets a type prefix, e.g. a body named Alpha becomes "Moon:
            // Alpha".
            obj.name = "Moon: " + name;

            //Send complete event
            callback(body);
        }
        #endregion

        #region Planet
        /// <summary>
        /// Passes atmosphere through to GenerateAsync. False gives a single planet material; true
        /// adds the atmosphere material as slot 1.
        /// </summary>
        public static void GeneratePlanetAsync(long createdAt, bool isLaunched, string name, bool atmosphere, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, float seaLevel, float atmosphereThickness, Color cloudColor, Color lavaColor, Color iceColor, float temperature, float bumpStrength, float iceCapStrength, 
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            // The planet coroutine starts only once the bare object with mesh and materials is
            // ready. That object is handed over as the last argument.
            Bootstrap.GetInstance().StartCoroutine(GenerateAsync(atmosphere, (obj) => {
                Bootstrap.GetInstance().StartCoroutine(GeneratePlanetCoroutine(createdAt, isLaunched, name, atmosphere, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, isPositionLocked,
                    positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled,
                    colors, color, colorModifierEnabled, colorEditModifierEnabled, seaLevel, atmosphereThickness, cloudColor, lavaColor, iceColor, temperature, bumpStrength, iceCapStrength, seed, repulsiveGravityModifierEnabled, isRepulsiveGravity, repulsiveGravityEditModifierEnabled,
                    callback, obj));
            }));
        }

        /// <summary>
        /// Follows the moon sequence step by step, with two differences. It uses
        /// PlanetEventHandler, and it picks the surface texture set by subType through
        /// GetPlanetTextureArray instead of the moon set. There are also extra frame waits around
        /// adding the texturer.
        /// </summary>
        static IEnumerator GeneratePlanetCoroutine(long createdAt, bool isLaunched, string name, bool atmosphere, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, float seaLevel, float atmosphereThickness, Color cloudColor, Color lavaColor, Color iceColor, float temperature, float bumpStrength, float iceCapStrength,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback, GameObject obj)
        {
            // Seeds Unity's shared generator before the subtype texture set is drawn from below.
            Random.InitState(seed);

            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            var renderer = obj.GetComponent<MeshRenderer>();

            PlanetAppearanceController view = obj.AddComponent<PlanetAppearanceController>();

            yield return new WaitForEndOfFrame();
            var destructionParticlesObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);

            destructionParticlesObj.transform.SetParent(obj.transform, false);

            var destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            yield return new WaitForEndOfFrame();

            StandardDestructionHandler destructionHandler = obj.AddComponent<StandardDestructionHandler>();

            yield return new WaitForEndOfFrame();
            // Planets use PlanetEventHandler where moons use MoonEventHandler; everything else
            // about the component wiring matches.
            PlanetEventHandler eventHandler = obj.AddComponent<PlanetEventHandler>();

            yield return new WaitForEndOfFrame();
            PlanetBody body = obj.AddComponent<PlanetBody>();

            yield return new WaitForEndOfFrame();
            body.Type = type;
            body.SubType = subType;
            // Type and SubType are set first, then Initialize links the body to its view, event
            // handler, destruction handler and spin.
            body.Initialize(view, eventHandler, destructionHandler, obj.GetComponent<BodySpin>());

            yield return new WaitForEndOfFrame();
            eventHandler.Initialize(body);

            var rocheHandlerObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            var rocheHandler = rocheHandlerObj.GetComponent<RocheLimitHandler>();

            // Initialized after the body is linked, with this planet's own particle child and the
            // unparented Roche handler.
            destructionHandler.Initialize(body, destructionParticles, rocheHandler);

            yield return new WaitForEndOfFrame();

            //----Modifyable values

            body.Name = name;
            // Restores the saved state. Each value is paired with its ...ModifierEnabled and
            // ...EditModifierEnabled flags, and Color takes the separate color argument.
            body.IsLaunched = isLaunched;
            body.CreatedAt = createdAt;
            body.MassModifierEnabled = massModifierEnabled;
            body.MassEditModifierEnabled = massEditModifierEnabled;
            body.Mass = mass;
            body.DensityModifierEnabled = densityModifierEnabled;
            body.DensityEditModifierEnabled = densityEditModifierEnabled;
            body.Density = density;
            body.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            body.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            body.IsPositionLocked = isPositionLocked;
            body.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            body.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            body.SpinSpeed = spinSpeed;
            body.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            body.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            body.SpinAngle = spinAngle;
            body.RingColorModifierEnabled = ringColorModifierEnabled;
            body.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            body.RingColor = ringColor;
            body.Seed = seed;
            body.IsRepulsiveGravity = isRepulsiveGravity;
            body.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            body.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            body.ColorModifierEnabled = colorModifierEnabled;
            body.ColorEditModifierEnabled = colorEditModifierEnabled;
            body.Colors = colors;
            body.Color = color;

            yield return new WaitForEndOfFrame();

            //Create a new texture which will be the final applied surface of the planet
            Texture2D mainTex = new Texture2D(1, 512);
            yield return new WaitForEndOfFrame();

            //Select a random body texture to use from the texture pack
            Texture2D secondaryTex = GetPlanetTextureArray(subType).Random();
            // Always the first detail texture, so resources.Textures.Detail must not be empty.
            Texture2D detailTex = resources.Textures.Detail[0];
            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();

            //Add the body texturer
            BodyTexturer texturer = obj.AddComponent<BodyTexturer>();
            yield return new WaitForEndOfFrame();
            // CubeSphereMapped matches the CubeSphere mesh from GenerateAsync.
            texturer.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);
            yield return new WaitForEndOfFrame();

            //Add the textures to the texturer
            texturer.Textures.Add(mainTex);
            // List order fixes the indices used below: mainTex 0, secondaryTex 1, detailTex 2.
            texturer.Textures.Add(secondaryTex);
            texturer.Textures.Add(detailTex);

            //Apply the textures with their respective names/slots
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            // Binds each list index to its shader property on the surface material in slot 0. An
            // atmosphere material, when present, is left untouched.
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);
            texturer.ApplyTexture(renderer.materials[0], "_DetailTex", 2);

            yield return new WaitForEndOfFrame();

            //Initialize the view with the body, texturer and seed
            view.Initialize(body, texturer, seed);

            // Applied after view.Initialize. Temperature goes on the body, while sea level, cloud,
            // lava and ice colors, the color array and atmosphere thickness go on the view.
            view.SeaLevel = seaLevel;
            view.CloudColor = cloudColor;
            view.LavaColor = lavaColor;
            view.IceColor = iceColor;
            body.Temperature = temperature;
            view.ColorArray = color;
            view.AtmosphereThickness = atmosphereThickness;

            yield return new WaitForEndOfFrame();

            // Final recursive layer pass so the particle child joins the body pool layer before
            // the callback.
            LorriRioUtils.SetLayerRecursively(obj, "Body Pool");

            // E.g. name Alpha gives the scene object "Planet: Alpha".
            obj.name = "Planet: " + name;

            //Send complete event
            callback(body);
        }
        #endregion

        #region Gas Giant
        /// <summary>
        /// Uses the bare GenerateAsync without the atmosphere overload, because the gas giant
        /// coroutine assigns its own materials and mesh.
        /// </summary>
        public static void GenerateGasGiantAsync(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors, 
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, bool layersModifierEnabled, int layers, bool layersEditModifierEnabled, float turbulence, float turbulenceSpeed, float temperature,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            Bootstrap.GetInstance().StartCoroutine(GenerateAsync((obj) => {            
                Bootstrap.GetInstance().StartCoroutine(GenerateGasGiantCoroutine(createdAt, isLaunched, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, isPositionLocked,
                    positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled, 
                    colors, color, colorModifierEnabled, colorEditModifierEnabled, layersModifierEnabled, layers, layersEditModifierEnabled, turbulence, turbulenceSpeed, temperature, seed, repulsiveGravityModifierEnabled, isRepulsiveGravity, repulsiveGravityEditModifierEnabled,
                    callback, obj));
            }));
        }

        /// <summary>
        /// Converts the bare object into a gas giant. It replaces the empty material list with a
        /// gas giant material plus an atmosphere material, swaps in the SimpleSphere mesh and
        /// builds a two-texture surface. colors must hold at least one entry, because colors[0]
        /// feeds both the body and the view.
        /// </summary>
        static IEnumerator GenerateGasGiantCoroutine(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, bool layersModifierEnabled, int layers, bool layersEditModifierEnabled, float turbulence, float turbulenceSpeed, float temperature,
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback, GameObject obj)
        {
            // Seeds Unity's shared generator before the random gas giant texture is drawn further
            // down.
            Random.InitState(seed);

            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            var renderer = obj.GetComponent<MeshRenderer>();
            var filter = obj.GetComponent<MeshFilter>();

            // Only the Special subtype selects the ExtraBodyGasGiant material; every other subtype
            // gets GasGiant. Both layouts put the atmosphere in slot 1.
            if (subType == SimpleBody.BodySubType.Special)
            {
                // New Material copies keep this body's texture assignments off the shared resource
                // materials.
                renderer.materials = new Material[] { new Material(resources.Materials.ExtraBodyGasGiant), new Material(resources.Materials.Atmosphere) };
            }
            else
            {
                renderer.materials = new Material[] { new Material(resources.Materials.GasGiant), new Material(resources.Materials.Atmosphere) };
            }
            // Replaces the mesh left empty by the bare GenerateAsync. SimpleSphere matches the
            // SimpleSphereMapped texture mapping chosen below.
            filter.mesh = resources.Meshes.SimpleSphere;

            yield return new WaitForEndOfFrame();
            GasGiantAppearanceController view = obj.AddComponent<GasGiantAppearanceController>();

            yield return new WaitForEndOfFrame();
            // Gas giants use their own destruction particle prefab instead of the planet one
            // shared by moons and planets.
            var destructionParticlesObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.GasGiantDestructionParticles);

            destructionParticlesObj.transform.SetParent(obj.transform, false);

            var destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            yield return new WaitForEndOfFrame();

            StandardDestructionHandler destructionHandler = obj.AddComponent<StandardDestructionHandler>();

            yield return new WaitForEndOfFrame();
            GasGiantEventHandler eventHandler = obj.AddComponent<GasGiantEventHandler>();

            yield return new WaitForEndOfFrame();
            GasGiantBody body = obj.AddComponent<GasGiantBody>();

            var rocheHandlerObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            var rocheHandler = rocheHandlerObj.GetComponent<RocheLimitHandler>();

            // Unlike moons and planets, the destruction handler gets the body here, before
            // body.Initialize has run and before Type, SubType and the saved values are set.
            destructionHandler.Initialize(body, destructionParticles, rocheHandler);

            yield return new WaitForEndOfFrame();
            body.Type = type;
            body.SubType = subType;
            // Links the body to the view, event handler, destruction handler and the BodySpin from
            // the bare object.
            body.Initialize(view, eventHandler, destructionHandler, obj.GetComponent<BodySpin>());

            yield return new WaitForEndOfFrame();
            eventHandler.Initialize(body);

            yield return new WaitForEndOfFrame();

            //----Modifyable values

            body.Name = name;
            // Restores the saved state, pairing each value with its ...ModifierEnabled and
            // ...EditModifierEnabled flags, plus the gas giant's layer count and its flags.
            body.IsLaunched = isLaunched;
            body.CreatedAt = createdAt;
            body.MassModifierEnabled = massModifierEnabled;
            body.MassEditModifierEnabled = massEditModifierEnabled;
            body.Mass = mass;
            body.DensityModifierEnabled = densityModifierEnabled;
            body.DensityEditModifierEnabled = densityEditModifierEnabled;
            body.Density = density;
            body.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            body.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            body.IsPositionLocked = isPositionLocked;
            body.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            body.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            body.SpinSpeed = spinSpeed;
            body.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            body.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            body.SpinAngle = spinAngle;
            body.RingColorModifierEnabled = ringColorModifierEnabled;
            body.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            body.RingColor = ringColor;
            body.Seed = seed;
            body.IsRepulsiveGravity = isRepulsiveGravity;
            body.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            body.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            body.ColorModifierEnabled = colorModifierEnabled;
            body.ColorEditModifierEnabled = colorEditModifierEnabled;
            body.Colors = colors;
            // Takes the first entry of colors. For example colors = [A, B] stores A. An empty
            // array throws IndexOutOfRangeException here, which ends the coroutine so the callback
            // never fires.
            body.Color = colors[0];
            body.Layers = layers;
            body.LayersModifierEnabled = layersModifierEnabled;
            body.LayersEditModifierEnabled = layersEditModifierEnabled;
            yield return new WaitForEndOfFrame();

            //Create a new texture which will be the final applied surface of the planet
            Texture2D mainTex = new Texture2D(1, 512);
            yield return new WaitForEndOfFrame();

            //Select a random body texture to use from the texture pack
            Texture2D secondaryTex = resources.Textures.GasGiant.Random();

            //Add the body texturer
            BodyTexturer texturer = obj.AddComponent<BodyTexturer>();
            // SimpleSphereMapped matches the SimpleSphere mesh assigned above.
            texturer.Initialize(BodyTexturer.CoordinateMapping.SimpleSphereMapped);
            yield return new WaitForEndOfFrame();

            //Add the textures to the texturer
            texturer.Textures.Add(mainTex);
            // Only two textures are listed, giving indices 0 and 1. There is no detail texture for
            // gas giants.
            texturer.Textures.Add(secondaryTex);

            //Apply the textures with their respective names/slots
            texturer.ApplyTexture(renderer.materials[0], "_MainTex", 0);
            // Binds both textures to shader properties on slot 0, the gas giant material. The
            // atmosphere material in slot 1 receives none.
            texturer.ApplyTexture(renderer.materials[0], "_SecondaryTex", 1);

            yield return new WaitForEndOfFrame();

            //Initialize the view with the body, texturer and seed
            view.Initialize(body, texturer, seed);
            // Set after view.Initialize. Temperature goes on the body, while the color array and
            // turbulence values go on the view.
            body.Temperature = temperature;
            // Same first entry of colors as body.Color above, so the view and body start with
            // matching colors.
            view.ColorArray = colors[0];
            view.Turbulence = turbulence;
            view.TurbulenceSpeed = turbulenceSpeed;

            yield return new WaitForEndOfFrame();

            // Final recursive layer pass covering the particle child.
            LorriRioUtils.SetLayerRecursively(obj, "Body Pool");

            // E.g. name Alpha gives the scene object "Gas Giant: Alpha".
            obj.name = "Gas Giant: " + name;

            //Send complete event
            callback(body);
        }
        #endregion

        #region Star
        /// <summary>
        /// Starts the star coroutine directly; like meteors, stars come from a prefab model rather
        /// than GenerateAsync. The finished StarBody arrives through callback.
        /// </summary>
        public static void GenerateStarAsync(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, bool lightIntensityModifierEnabled, float lightIntensityModifier, bool lightIntensityEditModifierEnabled,
            bool temperatureModifierEnabled, float temperature, bool temperatureEditModifierEnabled, 
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            Bootstrap.GetInstance().StartCoroutine(GenerateStarCoroutine(createdAt, isLaunched, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, isPositionLocked,
                positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled,
                colors, color, colorModifierEnabled, colorEditModifierEnabled, lightIntensityModifierEnabled, lightIntensityModifier, lightIntensityEditModifierEnabled, temperatureModifierEnabled, temperature, temperatureEditModifierEnabled,
                seed, repulsiveGravityModifierEnabled, isRepulsiveGravity, repulsiveGravityEditModifierEnabled, callback));
        }

        /// <summary>
        /// Builds a star from a random star prefab that must already carry
        /// StarAppearanceController, StarBody and BodySpin, since those are fetched with
        /// GetComponent. Because GenerateAsync is skipped, it adds the journal handler, trail and
        /// name overlay itself. Its destruction and Roche particles come from the appearance
        /// controller, and it attaches a hidden Goldilocks zone visualizer as a child.
        /// </summary>
        static IEnumerator GenerateStarCoroutine(long createdAt, bool isLaunched, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, bool massModifierEnabled, float mass,
            bool massEditModifierEnabled, bool densityModifierEnabled, float density, bool densityEditModifierEnabled, bool positionLockedModifierEnabled, bool isPositionLocked, bool positionLockedEditModifierEnabled,
            bool spinSpeedModifierEnabled, float spinSpeed, bool spinSpeedEditModifierEnabled, bool spinAngleModifierEnabled, float spinAngle, bool spinAngleEditModifierEnabled, bool ringColorModifierEnabled, ColorArray ringColor, bool ringColorEditModifierEnabled, ColorArray[] colors,
            ColorArray color, bool colorModifierEnabled, bool colorEditModifierEnabled, bool lightIntensityModifierEnabled, float lightIntensityModifier, bool lightIntensityEditModifierEnabled,
            bool temperatureModifierEnabled, float temperature, bool temperatureEditModifierEnabled, 
            int seed, bool repulsiveGravityModifierEnabled, bool isRepulsiveGravity, bool repulsiveGravityEditModifierEnabled, UnityAction<SimpleBody> callback)
        {
            // Resets Unity's shared generator to the body's seed. The prefab pick on the next
            // lines runs before the first yield, so no other coroutine can use the generator in
            // between.
            Random.InitState(seed);

            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            var obj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.StarBodyModels.Random());
            // First layer pass. The Goldilocks child is attached later and is covered by the
            // second pass near the end.
            BriroDexExtensions.SetLayerRecursively(obj, "Body Pool");

            yield return new WaitForEndOfFrame();
            obj.AddComponent<JournalEntryHandler>();

            yield return new WaitForEndOfFrame();
            obj.AddComponent<BodyTrail>();

            yield return new WaitForEndOfFrame();
            obj.AddComponent<BodyNameOverlay>();

            yield return new WaitForEndOfFrame();
            StarAppearanceController view = obj.GetComponent<StarAppearanceController>();
            // Stars get a newly added destruction handler, whereas meteor prefabs supply their
            // own.
            StandardDestructionHandler destructionHandler = obj.AddComponent<StandardDestructionHandler>();

            yield return new WaitForEndOfFrame();
            StarEventHandler eventHandler = obj.AddComponent<StarEventHandler>();

            yield return new WaitForEndOfFrame();
            var body = obj.GetComponent<StarBody>();
            body.Type = type;
            body.SubType = subType;
            // Type and SubType are set before Initialize links the body to the view, event
            // handler, destruction handler and the prefab's BodySpin.
            body.Initialize(view, eventHandler, destructionHandler, obj.GetComponent<BodySpin>());

            var rocheHandlerObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            var rocheHandler = rocheHandlerObj.GetComponent<RocheLimitHandler>();

            // The destruction particles come from the star's appearance controller instead of a
            // separately instantiated particle prefab.
            destructionHandler.Initialize(body, view.DestructionParticles, rocheHandler);
            // Stars are the only type whose Roche handler is initialized here, with the body and
            // the view's Roche particles.
            rocheHandler.Initialize(body, view.RocheParticles);

            yield return new WaitForEndOfFrame();
            // Parented with worldPositionStays false, so the visualizer keeps its prefab-local
            // offset and moves with the star.
            var goldilocksObj = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.GoldilocksZoneVisualizer);

            goldilocksObj.transform.SetParent(obj.transform, false);

            GoldilocksZoneVisualizer goldilocks = goldilocksObj.GetComponent<GoldilocksZoneVisualizer>();

            // The body reference is assigned before deactivation, so the visualizer already knows
            // its star while hidden.
            goldilocks.Body = body;
            // goldilocksObj is itself a GameObject, so .gameObject returns the same object.
            // Deactivating it keeps the zone hidden until something enables it.
            goldilocksObj.gameObject.SetActive(false);

            yield return new WaitForEndOfFrame();
            // The event handler receives the body before the saved values are copied onto it.
            eventHandler.Initialize(body);

            //----Modifyable values

            body.Name = name;
            // Restores the saved state. Unlike the other types, temperature is applied through
            // SetTemperature before its flags, and the appearance controller is initialized in the
            // middle of the block.
            body.IsLaunched = isLaunched;
            body.CreatedAt = createdAt;
            body.MassModifierEnabled = massModifierEnabled;
            body.MassEditModifierEnabled = massEditModifierEnabled;
            body.Mass = mass;
            body.DensityModifierEnabled = densityModifierEnabled;
            body.DensityEditModifierEnabled = densityEditModifierEnabled;
            body.Density = density;
            body.PositionLockedModifierEnabled = positionLockedModifierEnabled;
            body.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
            body.IsPositionLocked = isPositionLocked;
            body.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
            body.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
            body.SpinSpeed = spinSpeed;
            body.SpinAngleModifierEnabled = spinAngleModifierEnabled;
            body.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
            body.SpinAngle = spinAngle;
            body.RingColorModifierEnabled = ringColorModifierEnabled;
            body.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
            body.RingColor = ringColor;
            body.Seed = seed;
            body.IsRepulsiveGravity = isRepulsiveGravity;
            body.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
            body.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;
            // body.AppearanceController gets the body before temperature and colors are set.
            // view.Initialize further down then receives the seed and the Goldilocks visualizer
            // once the colors exist.
            body.AppearanceController.Initialize(body);
            body.SetTemperature(temperature);
            body.TemperatureModifierEnabled = temperatureModifierEnabled;
            body.TemperatureEditModifierEnabled = temperatureEditModifierEnabled;
            body.ColorModifierEnabled = colorModifierEnabled;
            body.ColorEditModifierEnabled = colorEditModifierEnabled;
            body.Colors = colors;
            // Takes the first entry of colors, so an empty array throws here and the callback
            // never fires.
            body.Color = colors[0];

            // Called after the colors are stored on the body and before the light intensity values
            // are set.
            view.Initialize(body, seed, goldilocks);
            body.LightIntensityModifier = lightIntensityModifier;
            body.LightIntensityModifierEnabled = lightIntensityModifierEnabled;
            body.LightIntensityEditModifierEnabled = lightIntensityEditModifierEnabled;
            // First color of the first ColorArray. For example colors = [{red, orange}] gives red,
            // so both colors and its first Colors array must be non-empty.
            view.Color = colors[0].Colors[0];

            yield return new WaitForEndOfFrame();

            // Second layer pass, which now also covers the Goldilocks child attached after the
            // first pass.
            BriroDexExtensions.SetLayerRecursively(obj, "Body Pool");

            // E.g. name Alpha gives the scene object "Star: Alpha".
            obj.name = "Star: " + name;

            //Send complete event
            callback(body);
        }
        #endregion

        #region Extras
        /// <summary>
        /// Maps a planet subtype to its texture array in the resources, which
        /// GeneratePlanetCoroutine then picks a random texture from. A subtype not listed, such as
        /// Special or a meteor subtype, falls back to the Terrestrial set, the same array Terra
        /// returns.
        /// </summary>
        public static Texture2D[] GetPlanetTextureArray(SimpleBody.BodySubType type)
        {
            switch (type)
            {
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
                // The fallback equals the Terra case, so an unexpected subtype still yields a
                // usable array rather than null.
                default:
                    return Bootstrap.GetInstance().Resources.Textures.Terrestrial;
            }
        }
        #endregion
    }
}
