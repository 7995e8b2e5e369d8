/*
 * Defines a star body whose temperature comes from its mass, a shared constant and a per-star
 * multiplier, and whose light brightness is a 1–20 setting scaled onto the appearance controller.
 * PopulateUI adds a different set of controls depending on whether the star has launched. Each
 * control writes back to the star and calls onChange only when the value actually changes.
 * OnLaunch turns on the light and spawns a random number of planets, with their own moons, already
 * in orbit around the star. Clone copies a star's settings to pooled bodies, and ToJSON adds the
 * star fields to the base data.
 */
namespace uk.co.brirodex.pocketuniverse.game.bodies {


    using pocketuniverse.resources.prefabs;
    using pocketuniverse.resources.prefabs.bodies;
    using pocketuniverse.resources.prefabs.ui;
    using UnityEngine;
    using UnityEngine.Events;

    public class StarBody : ColoredBody {

        #region Private Fields

        /// <summary>
        /// The 1–20 setting shown in the spinner. The appearance controller receives it multiplied
        /// by 0.05, so 20 gives 1.0 and 1 gives 0.05.
        /// </summary>
        private float lightIntensityModifier;

        private bool visualizeGoldilocksZone;

        #endregion

        #region Public Constructors

        public StarBody () {
            return;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Every assignment also pushes the scaled intensity to the appearance controller, which
        /// must be a StarAppearanceController or the cast throws.
        /// </summary>
        public float LightIntensityModifier {
            get {
                return this.lightIntensityModifier;
            }

            set {
                this.lightIntensityModifier = value;

                ((StarAppearanceController) this.AppearanceController).LightIntensity = this.lightIntensityModifier * 0.05f;
            }
        }

        /// <summary>
        /// The value is computed on each read as Mass × StarTemperatureFromMassMultiplier ×
        /// TemperatureMultiplier. For example, a mass of 2, a constant of 5000 and a multiplier of
        /// 1.5 give 15000.
        /// </summary>
        public override float Temperature {
            get {
                return this.Mass * Bootstrap.GetInstance().Resources.Constants.StarTemperatureFromMassMultiplier * this.TemperatureMultiplier;
            }

            // Assignments are discarded, so the reported temperature changes only through Mass or
            // TemperatureMultiplier.
            set {
            }
        }

        /// <summary>
        /// The plain flags allow a control before launch and the Edit flags allow it after launch;
        /// PopulateUI checks both pairs.
        /// </summary>
        public bool TemperatureModifierEnabled { get; set; }

        public bool TemperatureEditModifierEnabled { get; set; }

        public bool LightIntensityModifierEnabled { get; set; }

        public bool LightIntensityEditModifierEnabled { get; set; }

        /// <summary>
        /// Setting this shows or hides the goldilocks zone visualizer object on the star's
        /// appearance controller.
        /// </summary>
        public bool VisualizeGoldilocksZone {
            get {
                return this.visualizeGoldilocksZone;
            }

            set {
                this.visualizeGoldilocksZone = value;
                ((StarAppearanceController) this.AppearanceController).GoldilocksZoneVisualizer.gameObject.SetActive(this.visualizeGoldilocksZone);
            }
        }

        /// <summary>
        /// Starts at 0, which makes Temperature read 0 until the heat spinner or OnLaunch sets the
        /// multiplier.
        /// </summary>
        public float TemperatureMultiplier { get; set; }

        /// <summary>
        /// The number of planets OnLaunch spawns. The pre-launch spinner keeps it between 0 and 10.
        /// </summary>
        public int OrbitingPlanets { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the inherited temperature field, but the overridden Temperature getter computes
        /// from mass instead. That is why the heat spinner also adjusts TemperatureMultiplier.
        /// </summary>
        public void SetTemperature (float temperature) {
            this.temperature = temperature;
        }

        #endregion

        #region Accessible Instance Methods

        /// <summary>
        /// Adds star controls after the base ones, and each control is moved to the end of the
        /// container. Which controls appear depends on IsLaunched and on the modifier flags.
        /// </summary>
        public override void PopulateUI (RectTransform container, UnityAction onChange = null) {
            base.PopulateUI(container, onChange);

            UIPrefabsContainer resource = Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs;

            /* 
             * Light Intensity 
             * 
             * If the light intensity modifier is enabled then 
             * spawn in a UI slider to let them control it 
             */
            if (this.LightIntensityModifierEnabled && !this.IsLaunched || this.LightIntensityEditModifierEnabled && this.IsLaunched) {
                // Because && binds tighter than ||, this shows when the control is enabled and the
                // star is not launched, or edit-enabled and launched.
                GameObject spinner = resource.IntegerSpinnerContainer;
                IntegerSpinnerContainerView spinnerContainerView = spinner.GetComponent<IntegerSpinnerContainerView>();

                spinnerContainerView.Label.text = "Light Intensity";

                spinnerContainerView.Spinner.UpperLimit = 20;
                spinnerContainerView.Spinner.LowerLimit = 1;

                spinnerContainerView.Spinner.DefaultValue = (int) this.LightIntensityModifier;
                // Clears any listeners already on the spinner so only this star's handler runs.
                spinnerContainerView.Spinner.OnValueChanged.RemoveAllListeners();
                spinnerContainerView.Spinner.OnValueChanged.AddListener((int value) => {
                    float previous = this.LightIntensityModifier;

                    this.LightIntensityModifier = value;

                    // onChange fires only when the value really changed, not when the same value
                    // is chosen again.
                    if (this.LightIntensityModifier != previous) {
                        if (onChange != null) {
                            onChange();
                        }
                    }
                });
                spinnerContainerView.transform.SetParent(container, false);
                spinnerContainerView.transform.SetAsLastSibling();
                // Init runs after the limits, default value and listener are set.
                spinnerContainerView.Spinner.Init();
            }

            /* 
             * Temperature
             * 
             * If the temperature modifier is enabled then 
             * spawn in a UI slider to let them control it 
             */
            if (this.TemperatureModifierEnabled && !this.IsLaunched || this.TemperatureEditModifierEnabled && this.IsLaunched) {
                GameObject spinner = resource.IntegerSpinnerContainer;
                IntegerSpinnerContainerView spinnerContainerView = spinner.GetComponent<IntegerSpinnerContainerView>();

                spinnerContainerView.Label.text = "Heat";

                spinnerContainerView.Spinner.OnValueChanged.RemoveAllListeners();
                spinnerContainerView.Spinner.UpperLimit = int.MaxValue;
                // The heat spinner ranges from 10000 up to int.MaxValue, and it starts at the
                // current derived temperature truncated to an int.
                spinnerContainerView.Spinner.LowerLimit = 10000;
                spinnerContainerView.Spinner.DefaultValue = (int) this.Temperature;
                spinnerContainerView.Spinner.OnValueChanged.AddListener((int value) => {
                    float previous = this.Temperature;

                    this.SetTemperature(value);

                    // Temperature is read from mass and the multiplier, so the multiplier is set
                    // to make the derived value match the spinner.
                    float fromMass = this.Mass * Bootstrap.GetInstance().Resources.Constants.StarTemperatureFromMassMultiplier;
                    if (fromMass != 0) {
                        // Solves for the multiplier that makes the derived temperature equal the
                        // spinner value. For example, a mass of 2 with a constant of 5000 gives
                        // fromMass 10000, so a value of 30000 sets the multiplier to 3. When
                        // fromMass is 0 the multiplier is left unchanged.
                        this.TemperatureMultiplier = value / fromMass;
                    }

                    // previous was read before any change, so this compares the derived
                    // temperature before and after.
                    if (this.Temperature != previous) {
                        if (onChange != null) {
                            onChange();
                        }
                    }
                });
                spinnerContainerView.transform.SetParent(container, false);
                spinnerContainerView.transform.SetAsLastSibling();
                spinnerContainerView.Spinner.Init();
            }

            /* 
             * Habitable Zone
             * 
             * Once launched, offer a toggle to show the habitable zone
             */
            if (this.IsLaunched) {
                // The habitable zone toggle is offered only after launch, and it starts from the
                // current VisualizeGoldilocksZone state.
                GameObject toggle = resource.ShowHabitableZoneContainer;
                ShowHabitableZoneContainerView toggleContainerView = toggle.GetComponent<ShowHabitableZoneContainerView>();

                toggleContainerView.Label.text = "Show Habitable Zone";

                toggleContainerView.OnSwitch.RemoveAllListeners();

                toggleContainerView.OnSwitch.AddListener((bool value) => {
                    bool previous = this.VisualizeGoldilocksZone;
                    this.VisualizeGoldilocksZone = value;
                    if (!value.Equals(previous)) {
                        if (onChange != null) {
                            onChange();
                        }
                    }
                });
                toggleContainerView.SetState(this.VisualizeGoldilocksZone);
                toggleContainerView.transform.SetAsLastSibling();
                toggleContainerView.transform.SetParent(container, false);
            }

            /* 
             * Orbiting Planets
             * 
             * Before launch, spawn in a UI spinner to let them 
             * choose how many planets will orbit the star
             */
            if (!this.IsLaunched) {
                // The planet count spinner is offered only before launch, since OnLaunch reads
                // OrbitingPlanets once. It always starts at 0 rather than the stored count.
                GameObject spinner = resource.IntegerSpinnerContainer;
                IntegerSpinnerContainerView spinnerContainerView = spinner.GetComponent<IntegerSpinnerContainerView>();

                spinnerContainerView.Label.text = "Orbiting Planets";

                spinnerContainerView.Spinner.OnValueChanged.RemoveAllListeners();
                spinnerContainerView.Spinner.UpperLimit = 10;
                spinnerContainerView.Spinner.LowerLimit = 0;
                spinnerContainerView.Spinner.DefaultValue = 0;
                spinnerContainerView.Spinner.OnValueChanged.AddListener((int value) => {
                    int previous = this.OrbitingPlanets;

                    this.OrbitingPlanets = value;

                    if (this.OrbitingPlanets != previous) {
                        if (onChange != null) {
                            onChange();
                        }
                    }
                });
                spinnerContainerView.transform.SetParent(container, false);
                spinnerContainerView.transform.SetAsLastSibling();
                spinnerContainerView.Spinner.Init();
            }
        }

        /// <summary>
        /// A multiplier still at 0 is set to 1 so the launched star has a non-zero temperature.
        /// Then OrbitingPlanets planets are spawned around the star.
        /// </summary>
        public override void OnLaunch () {
            base.OnLaunch();

            ((StarAppearanceController) this.AppearanceController).Light.enabled = true;

            if (this.TemperatureMultiplier == 0) {
                this.TemperatureMultiplier = 1;
            }

            Bootstrap bootstrap = Bootstrap.GetInstance();
            BodyPrefabsContainer resource = bootstrap.Resources.Prefabs.BodyPrefabs;

            for (int i = 0; i < this.OrbitingPlanets; i++) {
                // Each planet is placed between 2 and 30 star scales away at a random angle around
                // the y axis, so it lies in the star's horizontal plane. For example, a scale of 1
                // gives a distance from 2 to 30.
                float distance = Random.Range(this.transform.localScale.x * 2, this.transform.localScale.x * 30);
                float angle = Random.Range(0, 360f);

                Vector3 spawnPos = Quaternion.Euler(0, angle, 0) * new Vector3(distance, 0, 0);
                spawnPos += this.transform.position;

                // Planet mass is drawn from 0.8 to 300, and masses above 200 use a gas giant
                // prefab instead.
                float mass = Random.Range(0.8f, 300f);

                SimpleBodyPrefab prefab = resource.PlanetPrefabs.Random().GetComponent<SimpleBodyPrefab>();

                if (mass > 200) {
                    prefab = resource.GasGiantPrefabs.Random().GetComponent<SimpleBodyPrefab>();
                }

                // The new body is sized from its mass before it is placed. Both its transform and
                // its simulated Position are set, and it gets an orbit velocity around this star.
                SimpleBody body = prefab.GenerateImmediately();
                body.transform.SetParent(bootstrap.Game.Universe);
                body.Mass = mass;
                body.AppearanceController.CalculateSize();
                body.transform.position = spawnPos;
                body.Position = spawnPos;
                body.Velocity = bootstrap.Input.CalculateOrbitVelocity(this, body.transform.position);
                body.gameObject.SetLayerRecursively("Default");

                // Added to the game's bodies and launched like a user body.
                bootstrap.Game.Bodies.Add(body);

                body.OnLaunch();

                // Planets closer than 10 star scales get no moons. For example, with a scale of 1,
                // a planet at distance 8 gets none.
                if (distance < this.transform.localScale.x * 10) {
                    continue;
                }

                // The integer overload of Random.Range excludes its upper bound, so each planet
                // gets 0, 1 or 2 moons.
                int moonCount = Random.Range(0, 3);

                for (int j = 0; j < moonCount; j++) {
                    // Moons sit 1.5 to 5 planet scales from their planet, with a mass from 0.05 up
                    // to half the planet's mass and an orbit velocity around the planet.
                    distance = Random.Range(body.transform.localScale.x * 1.5f, body.transform.localScale.x * 5);

                    angle = Random.Range(0, 360f);

                    spawnPos = Quaternion.Euler(0, angle, 0) * new Vector3(distance, 0, 0);
                    spawnPos += body.transform.position;

                    mass = Random.Range(0.05f, body.Mass * 0.5f);

                    prefab = resource.PlanetPrefabs.Random().GetComponent<SimpleBodyPrefab>();

                    SimpleBody moon = prefab.GenerateImmediately();
                    moon.transform.SetParent(bootstrap.Game.Universe);
                    moon.Mass = mass;
                    moon.AppearanceController.CalculateSize();
                    moon.transform.position = spawnPos;
                    moon.Position = spawnPos;
                    moon.Velocity = bootstrap.Input.CalculateOrbitVelocity(body, moon.transform.position);
                    moon.gameObject.SetLayerRecursively("Default");

                    bootstrap.Game.Bodies.Add(moon);

                    moon.OnLaunch();
                }
            }
        }

        /// <summary>
        /// Each body in the list is cast to StarBody, so the list must hold only stars or the cast
        /// throws.
        /// </summary>
        public override void Clone (System.Collections.Generic.List<SimpleBody> bodies) {
            base.Clone(bodies);

            foreach (SimpleBody simpleBody in bodies) {
                StarBody starBody = (StarBody) simpleBody;
                starBody.LightIntensityModifierEnabled = this.LightIntensityModifierEnabled;
                starBody.LightIntensityEditModifierEnabled = this.LightIntensityEditModifierEnabled;
                starBody.LightIntensityModifier = this.LightIntensityModifier;
                starBody.TemperatureModifierEnabled = this.TemperatureModifierEnabled;
                starBody.TemperatureEditModifierEnabled = this.TemperatureEditModifierEnabled;
                starBody.Temperature = this.Temperature;
            }
        }

        /// <summary>
        /// Only the first color in the array is used. Nothing happens before an appearance
        /// controller exists.
        /// </summary>
        protected override void OnColorChange (ColorArray colors) {
            if (this.AppearanceController != null) {
                ((StarAppearanceController) this.AppearanceController).SetColor(colors.Colors[0], true);
            }
        }

        /// <summary>
        /// Adds the light intensity value and the four modifier flags to the base JSON.
        /// TemperatureMultiplier, OrbitingPlanets and the habitable zone toggle are not written.
        /// </summary>
        public override JSONObject ToJSON () {
            JSONObject data = base.ToJSON();
            data.AddField("LightIntensityModifier", this.LightIntensityModifier);
            data.AddField("LightIntensityModifierEnabled", this.LightIntensityModifierEnabled);
            data.AddField("LightIntensityEditModifierEnabled", this.LightIntensityEditModifierEnabled);
            data.AddField("TemperatureModifierEnabled", this.TemperatureModifierEnabled);
            data.AddField("TemperatureEditModifierEnabled", this.TemperatureEditModifierEnabled);

            return data;
        }

        #endregion

    }

}
