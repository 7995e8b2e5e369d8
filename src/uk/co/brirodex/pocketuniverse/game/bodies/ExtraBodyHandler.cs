/*
 * Builds a ready-made body on its own GameObject from values set on this component, choosing a
 * build routine in Awake by Type. Every routine follows the same path. It gets or adds an
 * appearance controller, adds destruction and event handlers, parents a destruction particle
 * prefab under the object and sets up the body component. It then creates a separate roche limit
 * object and copies the fields onto the body and its controller with modifier flags set. Finally
 * it moves the object into the Body Pool layer. Planet and gas giant builds add new components and
 * textures, while wormhole and blank builds reuse components already on the object.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.resources;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class ExtraBodyHandler : MonoBehaviour
    {
        public string Name;

        /// <summary>
        /// Selects the build routine in Awake. Types not handled there leave the object unbuilt.
        /// </summary>
        public SimpleBody.BodyType Type;

        public SimpleBody.BodySubType SubType;

        public float Mass;

        public float Density;

        public bool PositionLocked;

        public float SpinSpeed;

        public float SpinAngle;

        public float SeaLevel;

        public float AtmosphereThickness;

        public float Temperature;

        /// <summary>
        /// Indexes the extra-body texture list for planets and gas giants. It is also stored on the
        /// body as SpecialBodyTextureIndex for every build.
        /// </summary>
        public int SecondaryTextureIndex;

        /// <summary>
        /// Indexes DefaultRingColors for planet, wormhole and blank builds, but
        /// SpecialBodyRingColors for gas giants, so it must be in range for whichever list is used.
        /// </summary>
        public int SpecialBodyRingColorIndex;

        /// <summary>
        /// Only GenerateBlank copies this onto the body.
        /// </summary>
        public int ExtraSpecialBodyIndex = -1;

        /// <summary>
        /// Planet and gas giant builds read Colors[0], so those types need at least one entry.
        /// </summary>
        public ColorArray[] Colors;

        public Color CloudColor;

        /// <summary>
        /// On an active object, Awake runs as soon as the component exists, so every field must
        /// already hold its value, as on a prefab. Values assigned after AddComponent arrive too
        /// late. Planet and Moon share one routine, and Other builds the blank body.
        /// </summary>
        void Awake()
        {
            if (Type == SimpleBody.BodyType.Planet || Type == SimpleBody.BodyType.Moon)
            {
                GeneratePlanet();
            }
            else if (Type == SimpleBody.BodyType.GasGiant)
            {
                GenerateGasGiant();
            }
            else if (Type == SimpleBody.BodyType.WormHole)
            {
                GenerateWormHole();
            }
            else if (Type == SimpleBody.BodyType.Other)
            {
                GenerateBlank();
            }
        }

        public void GeneratePlanet()
        {
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            //Get the renderer
            MeshRenderer rend = gameObject.GetComponent<MeshRenderer>();

            //Material instantiation
            if (rend != null)
            {
                // These are copies of the shared planet and atmosphere materials, so per-body
                // texture and colour changes stay on this body. Slot 0 is the surface material the
                // textures go to below. Without a renderer, no materials or textures are set up.
                rend.materials = new[]
                {
                    new Material(resources.Materials.Planet),
                    new Material(resources.Materials.Atmosphere)
                };
            }
            #region Appearance controller
            //Add Appearance Controller
            PlanetAppearanceController appearanceController = gameObject.AddComponent<PlanetAppearanceController>();
            #endregion
            #region Destruction particles
            //Instantiate and set up destruction particles.
            GameObject destructionParticlesObj = Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
            // Parenting with worldPositionStays false makes the prefab's local position relative
            // to the body, so the particles move with it.
            destructionParticlesObj.transform.SetParent(transform, false);
            ParticleSystem destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            #endregion
            #region Destruction handler
            //Add destruction handler
            StandardDestructionHandler destructionHandler = gameObject.AddComponent<StandardDestructionHandler>();
            #endregion
            #region Event handler
            //Add event handler
            PlanetEventHandler eventHandler = gameObject.AddComponent<PlanetEventHandler>();
            #endregion
            #region SimpleBody component
            //Add body component
            PlanetBody ogPlanet = gameObject.AddComponent<PlanetBody>();
            ogPlanet.Type = Type;
            ogPlanet.SubType = SubType;

            //Initialize body
            ogPlanet.Initialize(appearanceController, eventHandler, destructionHandler, gameObject.GetComponent<BodySpin>());
            #endregion
            #region Initialize components + Roche Limit
            //Initialize event and destruction handlers
            eventHandler.Initialize(ogPlanet);

            //Instantiate and initialize roche limit handler
            GameObject rocheLimitObj = Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            // The roche limit object is not parented to this body. BodyDestructionHandler destroys
            // it in its own OnDestroy.
            RocheLimitHandler rocheLimitHandler = rocheLimitObj.GetComponent<RocheLimitHandler>();
            // This call also initializes the roche handler with the body and the destruction
            // particles.
            destructionHandler.Initialize(ogPlanet, destructionParticles, rocheLimitHandler);
            #endregion
            #region General body modifier settings
            //Set General body properties
            ogPlanet.Name = Name;
            ogPlanet.IsLaunched = false;
            // In collision handling, CreatedAt breaks mass ties between bodies of the same type:
            // the later-created body acts on the pair.
            ogPlanet.CreatedAt = System.DateTime.Now.Ticks;
            //Mass
            ogPlanet.MassModifierEnabled = false;
            ogPlanet.MassEditModifierEnabled = false;
            ogPlanet.Mass = Mass;
            //Density
            ogPlanet.DensityModifierEnabled = false;
            ogPlanet.DensityEditModifierEnabled = false;
            ogPlanet.Density = Density;
            //PositionLocked
            ogPlanet.PositionLockedModifierEnabled = false;
            // Apart from spin speed, this is the only EditModifierEnabled flag set true in this
            // build. Every ModifierEnabled flag here is false.
            ogPlanet.PositionLockedEditModifierEnabled = true;
            ogPlanet.IsPositionLocked = PositionLocked;
            //SpinSpeed
            ogPlanet.SpinSpeedModifierEnabled = false;
            ogPlanet.SpinSpeedEditModifierEnabled = true;
            ogPlanet.SpinSpeed = SpinSpeed;
            //SpinAngle
            ogPlanet.SpinAngleModifierEnabled = false;
            ogPlanet.SpinAngleEditModifierEnabled = false;
            ogPlanet.SpinAngle = SpinAngle;
            //Special ring color
            ogPlanet.RingColorModifierEnabled = false;
            ogPlanet.RingColorEditModifierEnabled = false;
            // SpecialBodyRingColorIndex must be a valid index into DefaultRingColors.
            ogPlanet.RingColor = resources.Constants.DefaultRingColors[SpecialBodyRingColorIndex];
            //Seed
            ogPlanet.Seed = 0;
            //special body texture
            ogPlanet.SpecialBodyTextureIndex = SecondaryTextureIndex;
            #endregion
            #region Appearance controller modifier setup
            //Initialize appearance controller
            appearanceController.Initialize(ogPlanet, 0);
            #endregion
            #region Body color modifier settings
            //Main planet color, to be used later for colour interpolation
            ogPlanet.ColorModifierEnabled = false;
            ogPlanet.ColorEditModifierEnabled = false;
            ogPlanet.Colors = Colors;
            // Colors[0] is the starting colour; an empty Colors array throws here.
            ogPlanet.Color = Colors[0];
            #endregion
            #region Body texture modifier settings
            //Set up planet textures
            if (rend != null)
            {
                //Body texture setup
                Texture2D cloudTexture = new Texture2D(1, 512);
                // Slot 0 holds the blank 1 by 512 texture created just above, not a loaded asset.
                // The detail texture is always the first entry of the Detail list.
                Texture2D detailTexture = resources.Textures.Detail[0];

                BodyTexturer textures = gameObject.AddComponent<BodyTexturer>();

                textures.Initialize(BodyTexturer.CoordinateMapping.CubeSphereMapped);

                // The order of these Add calls matches the indices 0, 1 and 2 passed to
                // ApplyTexture below: clouds, the extra-body texture, then detail. Reordering one
                // without the other mismatches them.
                textures.Textures.Add(cloudTexture); //Clouds Texture
                textures.Textures.Add(resources.Textures.ExtraBody[SecondaryTextureIndex]); //Special texture
                textures.Textures.Add(detailTexture); //Detail texture

                textures.ApplyTexture(rend.materials[0], "_MainTex", 0);
                textures.ApplyTexture(rend.materials[0], "_SecondaryTex", 1);
                textures.ApplyTexture(rend.materials[0], "_DetailTex", 2);

                // This is the second Initialize, now given the texturer; the earlier call had
                // none. Everything from here on, Temperature included, is set only when a renderer
                // exists.
                appearanceController.Initialize(ogPlanet, textures, 0);
                appearanceController.SeaLevel = SeaLevel;
                appearanceController.CloudColor = CloudColor;
                appearanceController.LavaColor = resources.Constants.DefaultLavaColor;
                appearanceController.IceColor = resources.Constants.DefaultIceColor;

                //Temperature
                ogPlanet.Temperature = Temperature;

                //Color array
                appearanceController.ColorArray = Colors[0];
                appearanceController.AtmosphereThickness = AtmosphereThickness;
            }
            #endregion

            LorriRioUtils.SetLayerRecursively(this.gameObject, "Body Pool");
        }

        public void GenerateGasGiant()
        {
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            //Get the renderer and mesh filter
            MeshRenderer rend = gameObject.GetComponent<MeshRenderer>();
            // Neither component is null-checked here, so a gas giant object must carry both a
            // MeshRenderer and a MeshFilter.
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();

            //Material instantiation
            rend.materials = new[]
            {
                    new Material(resources.Materials.ExtraBodyGasGiant),
                    new Material(resources.Materials.Atmosphere)
                };

            //Mesh creation
            meshFilter.mesh = resources.Meshes.SimpleSphere;

            #region Appearance controller
            //Add Appearance Controller
            GasGiantAppearanceController appearanceController = gameObject.AddComponent<GasGiantAppearanceController>();
            #endregion
            #region Destruction handler
            //Add destruction handler
            StandardDestructionHandler destructionHandler = gameObject.AddComponent<StandardDestructionHandler>();
            #endregion
            #region Event handler
            //Add event handler
            GasGiantEventHandler eventHandler = gameObject.AddComponent<GasGiantEventHandler>();
            #endregion
            #region Destruction particles
            //Instantiate and set up destruction particles.
            GameObject destructionParticlesObj = Instantiate(resources.Prefabs.BodyPrefabs.GasGiantDestructionParticles);
            // Parented with worldPositionStays false, as in the planet build.
            destructionParticlesObj.transform.SetParent(this.gameObject.transform, false);
            ParticleSystem destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            #endregion
            #region SimpleBody component
            //Add body component
            GasGiantBody gasGiant = gameObject.AddComponent<GasGiantBody>();

            //Initialize body
            gasGiant.Initialize(appearanceController, eventHandler, destructionHandler, gameObject.GetComponent<BodySpin>());
            #endregion
            #region Initialize components + Roche Limit
            //Instantiate and initialize roche limit handler
            GameObject rocheLimitObj = Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = rocheLimitObj.GetComponent<RocheLimitHandler>();
            destructionHandler.Initialize(gasGiant, destructionParticles, rocheLimitHandler);

            //Initialize event and destruction handlers
            eventHandler.Initialize(gasGiant);
            #endregion
            #region General body modifier settings
            //Set General body properties

            gasGiant.Name = Name;
            gasGiant.IsLaunched = false;
            // CreatedAt and Type share this line. Type and SubType are assigned after the body's
            // Initialize here, whereas the planet build assigns them before it.
            gasGiant.CreatedAt = System.DateTime.Now.Ticks; gasGiant.Type = Type;
            gasGiant.SubType = SubType;

            //Mass
            gasGiant.MassModifierEnabled = false;
            gasGiant.MassEditModifierEnabled = false;
            gasGiant.Mass = Mass;

            //Density
            gasGiant.DensityModifierEnabled = false;
            gasGiant.DensityEditModifierEnabled = false;
            gasGiant.Density = Density;

            //PositionLocked
            gasGiant.PositionLockedModifierEnabled = false;
            // As in the planet build, only position lock and spin speed get EditModifierEnabled
            // true.
            gasGiant.PositionLockedEditModifierEnabled = true;
            gasGiant.IsPositionLocked = PositionLocked;

            //SpinSpeed
            gasGiant.SpinSpeedModifierEnabled = false;
            gasGiant.SpinSpeedEditModifierEnabled = true;
            gasGiant.SpinSpeed = SpinSpeed;

            //SpinAngle
            gasGiant.SpinAngleModifierEnabled = false;
            gasGiant.SpinAngleEditModifierEnabled = false;
            gasGiant.SpinAngle = SpinAngle;

            //Ring color
            gasGiant.RingColorModifierEnabled = false;
            gasGiant.RingColorEditModifierEnabled = false;
            // Unlike the other builds, this one takes the ring colour from SpecialBodyRingColors.
            gasGiant.RingColor = resources.Constants.SpecialBodyRingColors[SpecialBodyRingColorIndex];

            //Seed
            gasGiant.Seed = 0;

            //Special texture
            gasGiant.SpecialBodyTextureIndex = SecondaryTextureIndex;
            #endregion
            #region Body color modifier settings
            //Main planet color, to be used later for colour interpolation
            gasGiant.ColorModifierEnabled = false;
            gasGiant.ColorEditModifierEnabled = false;
            gasGiant.Colors = Colors;
            // Colors[0] must exist, as in the planet build.
            gasGiant.Color = Colors[0];
            #endregion
            #region Special body modifier settings
            // Layers is fixed at one, with both layer modifier flags off.
            gasGiant.Layers = 1;
            gasGiant.LayersModifierEnabled = false;
            gasGiant.LayersEditModifierEnabled = false;

            #endregion
            #region Body texture modifier settings
            //Set up planet textures

            //Body texture setup
            Texture2D ramp = new Texture2D(1, 512);
            // Slot 0 is a new blank 1 by 512 ramp texture, and slot 1 is the extra-body texture
            // picked by SecondaryTextureIndex.
            Texture2D textureOne = resources.Textures.ExtraBody[SecondaryTextureIndex];

            BodyTexturer textures = gameObject.AddComponent<BodyTexturer>();

            // Simple-sphere mapping goes with the SimpleSphere mesh assigned above; the planet
            // build uses cube-sphere mapping instead.
            textures.Initialize(BodyTexturer.CoordinateMapping.SimpleSphereMapped);

            textures.Textures.Add(ramp);
            textures.Textures.Add(textureOne);

            textures.ApplyTexture(rend.materials[0], "_MainTex", 0);
            textures.ApplyTexture(rend.materials[0], "_SecondaryTex", 1);

            // Unlike the planet build, the appearance controller is initialized only once, and
            // with textures.
            appearanceController.Initialize(gasGiant, textures, 0);

            //Temperature
            gasGiant.Temperature = Temperature;

            //Color array
            appearanceController.ColorArray = Colors[0];
            appearanceController.Turbulence = 0f;
            appearanceController.TurbulenceSpeed = 0f;
            #endregion

            LorriRioUtils.SetLayerRecursively(this.gameObject, "Body Pool");
        }

        public void GenerateWormHole()
        {
            // Unlike the planet and gas giant builds, this adds no body or appearance component
            // and builds no materials or textures. It fetches a WormHoleAppearanceController and a
            // SimpleBody that must already be on the object.
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            #region Appearance controller
            //Get Appearance Controller
            WormHoleAppearanceController appearanceController = gameObject.GetComponent<WormHoleAppearanceController>(); 
            #endregion
            #region Destruction handler
            //Add destruction handler
            StandardDestructionHandler destructionHandler = gameObject.AddComponent<StandardDestructionHandler>();
            #endregion
            #region Event handler
            //Add event handler
            WormHoleEventHandler eventHandler = gameObject.AddComponent<WormHoleEventHandler>();
            #endregion
            #region Destruction particles
            //Instantiate and set up destruction particles.
            GameObject destructionParticlesObj = Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
            // Reuses the planet destruction particle prefab.
            destructionParticlesObj.transform.SetParent(this.gameObject.transform, false);
            ParticleSystem destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            #endregion
            #region SimpleBody component
            //Get body component
            SimpleBody body = gameObject.GetComponent<SimpleBody>();

            //Initialize body
            body.Initialize(appearanceController, eventHandler, destructionHandler, gameObject.GetComponent<BodySpin>());
            #endregion
            #region Initialize components + Roche Limit
            //Instantiate and initialize roche limit handler
            GameObject rocheLimitObj = Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = rocheLimitObj.GetComponent<RocheLimitHandler>();
            destructionHandler.Initialize(body, destructionParticles, rocheLimitHandler);

            //Initialize event and destruction handlers
            eventHandler.Initialize(body);
            #endregion
            #region General body modifier settings
            //Set General body properties
            body.Name = Name;
            body.IsLaunched = false;
            body.CreatedAt = System.DateTime.Now.Ticks;
            // Type and SubType are assigned after Initialize, as in the gas giant build.
            body.Type = Type;
            body.SubType = SubType;
            //Mass
            body.MassModifierEnabled = false;
            body.MassEditModifierEnabled = false;
            body.Mass = Mass;
            //Density
            body.DensityModifierEnabled = false;
            body.DensityEditModifierEnabled = false;
            body.Density = Density;
            //PositionLocked
            body.PositionLockedModifierEnabled = false;
            body.PositionLockedEditModifierEnabled = true;
            body.IsPositionLocked = PositionLocked;
            //SpinSpeed
            body.SpinSpeedModifierEnabled = false;
            body.SpinSpeedEditModifierEnabled = true;
            body.SpinSpeed = SpinSpeed;
            //SpinAngle
            body.SpinAngleModifierEnabled = false;
            body.SpinAngleEditModifierEnabled = false;
            body.SpinAngle = SpinAngle;
            //Special color
            body.RingColorModifierEnabled = false;
            // Ring colour is editable here, unlike in the planet and gas giant builds.
            body.RingColorEditModifierEnabled = true;
            body.RingColor = resources.Constants.DefaultRingColors[SpecialBodyRingColorIndex];
            //Seed
            body.Seed = 0;
            //special body texture
            body.SpecialBodyTextureIndex = SecondaryTextureIndex;

            // A single Initialize without textures, since this build sets none.
            appearanceController.Initialize(body, 0);

            //Temperature
            body.Temperature = Temperature;
            #endregion

            LorriRioUtils.SetLayerRecursively(this.gameObject, "Body Pool");
        }

        public void GenerateBlank()
        {
            // Like the wormhole build, this fetches an existing SatelliteAppearanceController and
            // SimpleBody. It pairs them with a StandardEventHandler and uses the
            // ChristmasParticles prefab for destruction.
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;
            #region Appearance controller
            //Get Appearance Controller
            SatelliteAppearanceController appearanceController = gameObject.GetComponent<SatelliteAppearanceController>();
            #endregion
            #region Destruction handler
            //Add destruction handler
            StandardDestructionHandler destructionHandler = gameObject.AddComponent<StandardDestructionHandler>();
            #endregion
            #region Event handler
            //Add event handler
            StandardEventHandler eventHandler = gameObject.AddComponent<StandardEventHandler>();
            #endregion
            #region Destruction particles
            //Instantiate and set up destruction particles.
            GameObject destructionParticlesObj = Instantiate(resources.Prefabs.BodyPrefabs.ChristmasParticles);
            destructionParticlesObj.transform.SetParent(this.gameObject.transform, false);
            ParticleSystem destructionParticles = destructionParticlesObj.GetComponent<ParticleSystem>();
            #endregion
            #region SimpleBody component
            //Get body component
            SimpleBody body = gameObject.GetComponent<SimpleBody>();

            //Initialize body
            body.Initialize(appearanceController, eventHandler, destructionHandler, gameObject.GetComponent<BodySpin>());
            #endregion
            #region Initialize components + Roche Limit
            //Instantiate and initialize roche limit handler
            GameObject rocheLimitObj = Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheLimitHandler = rocheLimitObj.GetComponent<RocheLimitHandler>();
            destructionHandler.Initialize(body, destructionParticles, rocheLimitHandler);

            //Initialize event and destruction handlers
            eventHandler.Initialize(body);
            #endregion
            #region General body modifier settings
            //Set General body properties
            body.Name = Name;
            body.IsLaunched = false;
            body.CreatedAt = System.DateTime.Now.Ticks;
            body.Type = Type;
            body.SubType = SubType;
            //Mass
            body.MassModifierEnabled = false;
            body.MassEditModifierEnabled = false;
            body.Mass = Mass;
            //Density
            body.DensityModifierEnabled = false;
            body.DensityEditModifierEnabled = false;
            body.Density = Density;
            //PositionLocked
            body.PositionLockedModifierEnabled = false;
            body.PositionLockedEditModifierEnabled = true;
            body.IsPositionLocked = PositionLocked;
            //SpinSpeed
            body.SpinSpeedModifierEnabled = false;
            body.SpinSpeedEditModifierEnabled = true;
            body.SpinSpeed = SpinSpeed;
            //SpinAngle
            body.SpinAngleModifierEnabled = false;
            body.SpinAngleEditModifierEnabled = false;
            body.SpinAngle = SpinAngle;
            //Special color
            body.RingColorModifierEnabled = false;
            // Ring colour is editable here, as in the wormhole build.
            body.RingColorEditModifierEnabled = true;
            body.RingColor = resources.Constants.DefaultRingColors[SpecialBodyRingColorIndex];
            //Seed
            body.Seed = 0;
            //special body texture
            body.SpecialBodyTextureIndex = SecondaryTextureIndex;
            // This is the only build that copies ExtraSpecialBodyIndex onto the body.
            body.ExtraSpecialBodyIndex = ExtraSpecialBodyIndex;

            appearanceController.Initialize(body, 0);

            //Temperature
            body.Temperature = Temperature;

            #endregion

            LorriRioUtils.SetLayerRecursively(this.gameObject, "Body Pool");
        }
    }
}
