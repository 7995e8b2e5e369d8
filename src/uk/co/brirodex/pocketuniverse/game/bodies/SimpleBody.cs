/*
 * Models one body in the simulated universe as a Unity component: it holds the body's editable
 * settings (mass, density, gravity sign, position lock, spin, tilt, ring colours), builds the edit
 * controls for them, moves itself from accumulated forces, and serializes its state to JSON.
 * Initialize must run first, because it supplies the appearance controller, destruction handler
 * and spin component that the temperature setter, IsDestroyed and the spin properties dereference.
 * OnLaunch then switches the body into launched mode, and from then on both the per-frame updates
 * and the choice of which edit controls appear depend on IsLaunched. Other code feeds forces in
 * through ApplyForce. FixedUpdate turns them into a new simulated Position, and Update smooths the
 * rendered transform between the last two positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vectrosity;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.physics;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
    /// <summary>
    /// Implements IOctreeElement; the GameObject property simply returns this component's own game
    /// object.
    /// </summary>
    public class SimpleBody : MonoBehaviour, IOctreeElement {
        #region enums
        /// <summary>
        /// Launcher = 6 and Other = 7 match the values the implicit sequence would give anyway, and
        /// Satellite, WormHole and Power continue at 8, 9 and 10. ToJSON saves members by name, so
        /// renaming one changes the saved data.
        /// </summary>
        public enum BodyType {
            Meteor,
            Moon,
            Planet,
            GasGiant,
            Star,
            BlackHole,
            Launcher = 6,
            Other = 7,
            Satellite,
            WormHole,
            Power
        }

        /// <summary>
        /// Initialize reads the Star sub-types to pick mass ranges, and ToJSON only writes
        /// SpecialBodyTextureIndex for Special.
        /// </summary>
        public enum BodySubType {
            None,
            RockMeteor,
            IceMeteor,
            Rocky,
            Desert,
            Swamp,
            Terra,
            Ice,
            Lava,
            Tundra,
            Ocean,
            Alien,
            Life,
            Special,
            YellowStar,
            RedGiant,
            BlueGiant,
            RedSuperGiant,
            WhiteDwarf

        }
        #endregion

        #region PUBLIC FIELDS
        /// <summary>
        /// Initialize chooses the mass range from this value and copies it into OrigionalBodyType.
        /// </summary>
        public BodyType Type;
        public BodySubType SubType;
        /// <summary>
        /// Holds the Type captured during Initialize. ToJSON writes it under the key
        /// "OriginalBodyType", whose spelling differs from this field's name.
        /// </summary>
        public BodyType OrigionalBodyType;
        /// <summary> Mass min/max in [kg] </summary>
        public float MinMass;
        public float MaxMass;
        /// <summary>
        /// PopulateUI shows this text only before launch, and only when it is non-null and
        /// non-empty.
        /// </summary>
        public string Description;
        #endregion

        #region PRIVATE FIELDS
        private string bodyName;
        /// <summary>
        /// Handed to a newly created Ring in the RingColor setter and written to JSON as "Seed".
        /// </summary>
        protected int seed;

        private bool isPositionLocked;
        private bool isRepulsiveGravity;
        private Ring ring;
        /// <summary>
        /// Carried through ToJSON unchanged; nothing else in this class reads it.
        /// </summary>
        public int ExtraSpecialBodyIndex = 0;

        /// <summary>
        /// Updated by the Position setter to the value being replaced. Update interpolates from
        /// this value toward position.
        /// </summary>
        private Vector3 previousPosition;
        /// <summary>
        /// The simulated position, kept apart from transform.position. FixedUpdate advances it and
        /// Update copies a blend of it into the transform.
        /// </summary>
        private Vector3 position;
        /// <summary>
        /// DateTime ticks, which are 100-nanosecond units, stamped in OnLaunch. Age turns the
        /// difference from now into seconds.
        /// </summary>
        public long CreatedAt;
        private bool isLaunched;
        /// <summary>
        /// FixedUpdate divides force by this value, so it skips integration entirely while the mass
        /// is 0.
        /// </summary>
        private float mass;
        private Vector3 velocity;
        /// <summary>
        /// Tilt in degrees. It only changes when a spin component is present.
        /// </summary>
        private float spinAngle;
        /// <summary>
        /// Supplied by Initialize. While it is null, SpinSpeed reads 0 and both SpinSpeed and
        /// SpinAngle ignore writes.
        /// </summary>
        private BodySpin spin;
        /// <summary>
        /// Found or added in OnLaunch and made kinematic there.
        /// </summary>
        private Rigidbody rigidBody;
        private float density;
        /// <summary>
        /// Kept within -500 to 2500 by both the Temperature setter and SetTemperature.
        /// </summary>
        protected float temperature;
        public int CollisionCount = 0;
        public int SpecialBodyTextureIndex = 0;
        /// <summary>
        /// Sum of the forces passed to ApplyForce since the last integrating step. When FixedUpdate
        /// returns early the sum is kept rather than cleared, so it is applied on the next step
        /// that does integrate.
        /// </summary>
        private Vector3 force = Vector3.zero;


        #endregion

        #region PROPERTIES

        public GameObject GameObject {
            get { return gameObject;  }
        }

        public string Name
        {
            get { return bodyName;}
            set
            {
                // The name overlay text is updated only if the component and its Name text both
                // exist; otherwise only the field changes.
                bodyName = value;
                var nameOverlay = GetComponent<BodyNameOverlay>();
                if (nameOverlay != null && nameOverlay.Name != null)
                {
                    nameOverlay.Name.text = bodyName;
                }
            }
        }
        public int Seed
        {
            get { return seed;  }
            set
            {
                seed = value;
            }
        }
        /// <summary> Mass in [kg] </summary>
        public float Mass {
            get { return mass; }
            // Resizes the body only once it is launched and has a non-zero density. Before launch,
            // a mass change does not touch the appearance.
            set {
                mass = value;
                if (IsLaunched && density != 0) {
                    AppearanceController.CalculateSize(1.0f);
                }
            }
        }
        public bool MassModifierEnabled { get; set; }
        public bool MassEditModifierEnabled { get; set; }

        /// <summary> Density G[gp/cc2] </summary>
        public float Density {
            get { return density; }
            // Unlike Mass, this does not trigger a resize. The density control in PopulateUI calls
            // CalculateSize itself when the body is launched.
            set {
                this.density = value;
            }
        }
        public bool DensityModifierEnabled { get; set; }
        public bool DensityEditModifierEnabled { get; set; }

        public bool IsPositionLocked
        {
            get { return isPositionLocked; }
            set { 
                isPositionLocked = value;
                // Locking clears the velocity, so a body that is later unlocked starts again from
                // rest instead of its old speed.
                if (isPositionLocked) {
                    Velocity = Vector3.zero;
                }
            }
        }
        public bool PositionLockedModifierEnabled { get; set; }
        public bool PositionLockedEditModifierEnabled { get; set; }

        public bool IsRepulsiveGravity
        {
            get { return isRepulsiveGravity; }
            set { isRepulsiveGravity = value; }
        }
        public bool RepulsiveGravityModifierEnabled { get; set; }
        public bool RepulsiveGravityEditModifierEnabled { get; set; }

        /// <summary> (RPM) </summary>
        public float SpinSpeed {
            // Reads 0 and ignores writes when no spin component was supplied to Initialize.
            get { return spin != null ? spin.RevolutionsPerMinute : 0; }
            set {
                if (spin != null) {
                    spin.RevolutionsPerMinute = value;
                }
            }
        }
        public bool SpinSpeedModifierEnabled { get; set; }
        public bool SpinSpeedEditModifierEnabled { get; set; }

        /// <summary> Spin Angle in degrees. </summary>
        public float SpinAngle
        {
            get { return spinAngle; }
            set
            {
                // Without a spin component the value is not stored at all. Otherwise the spin axis
                // is reset to up and the whole local rotation is replaced by a roll about Z; for
                // example, 30 gives Euler(0, 0, 30).
                if (spin == null) {
                    return;
                }

                spinAngle = value;
                spin.Axis = Vector3.up;
                transform.localRotation = Quaternion.Euler(0f, 0f, spinAngle);
            }
        }
        public bool SpinAngleModifierEnabled { get; set; }
        public bool SpinAngleEditModifierEnabled { get; set; }

        public bool RingColorModifierEnabled { get; set; }
        public bool RingColorEditModifierEnabled { get; set; }

        public Ring Ring {
            get { return ring; }
        }

        public ColorArray RingColor
        {
            get
            {
                // Returns null while the body has no ring.
                if (ring == null) {
                    return null;
                }
                return ring.Colors;
            }
            set
            {
                // Any value other than exactly two colours, including null, removes the ring's
                // game object instead of recolouring it.
                if (value == null || value.Colors.Length != 2)
                {
                    if (ring != null) {
                        Destroy(ring.gameObject);
                    }
                } 
                else
                {
                    // The first valid assignment creates the ring from its prefab. It is parented
                    // to the body with local values kept, given the body's layer, and seeded with
                    // Seed; later assignments only change its colours.
                    if (ring == null)
                    {
                        var ringObject = Instantiate(Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.Ring);
                        ringObject.transform.SetParent(transform, false);
                        ringObject.SetLayerRecursively(gameObject.layer);

                        ring = ringObject.GetComponent<Ring>();
                        ring.Seed = Seed;
                    }
                    ring.Colors = value;
                }
            }
        }

        public Vector3 Position {
            get { return position; }
            set {
                // Every assignment shifts the current value into previousPosition, so Update
                // always interpolates across the two most recent assignments. Assigning twice in
                // one step makes the first of them the starting point.
                previousPosition = position;
                position = value; }
        }

        public Vector3 Velocity {
            get { return velocity; }
            set { velocity = value; }
        }

        public virtual float Temperature {
            get
            {
                return temperature;
            }
            set
            {
                // The clamped value is mapped into a 0 to 1 appearance value band by band.
                // Anything below -200 gives 0, anything from 2000 upward gives 1, and each band in
                // between passes its own source and target ranges to Remap. For example, 100 falls
                // in the below-200 band and is remapped from 0..200 onto 0.2..0.5.
                temperature = Mathf.Clamp(value, -500f, 2500f);
                if (temperature < -200) {
                    AppearanceController.Temperature = 0.0f;
                }
                else if (temperature < 0) {
                    AppearanceController.Temperature = temperature.Remap(-200, 0, 0.0f, 0.2f);
                } 
                else if (temperature < 200) {
                    AppearanceController.Temperature = temperature.Remap(0, 200, 0.2f, 0.5f);
                }
                else if (temperature < 500) {
                    AppearanceController.Temperature = temperature.Remap(200, 500, 0.5f, 0.65f);
                }
                else if (temperature < 1600) {
                    AppearanceController.Temperature = temperature.Remap(500, 1000, 0.65f, 0.8f);
                }
                else if (temperature < 2000) {
                    AppearanceController.Temperature = temperature.Remap(1000, 2000, 0.8f, 1.0f);
                }
                else {
                    AppearanceController.Temperature = 1.0f;
                }
            }
        }

        /// <summary> This method needed for 'load game state'. The objects are created but aren't added to the game instantly, 
        /// because of that setting temperature  will make color change delayed.</summary>
        public void SetTemperature(float temperature) {
            // The parameter shadows the field, so the clamped value is stored through
            // this.temperature. The band table repeats the Temperature setter's and has to be kept
            // in step with it; the only difference is that each result goes to
            // AppearanceController.SetTemperature with true.
            temperature = Mathf.Clamp(temperature, -500f, 2500f);
            this.temperature = temperature;
            if (temperature < -200) {
                AppearanceController.SetTemperature(0.0f, true);
            }
            else if (temperature < 0) {
                AppearanceController.SetTemperature(temperature.Remap(-200, 0, 0.0f, 0.2f), true);
            }
            else if (temperature < 200) {
                AppearanceController.SetTemperature(temperature.Remap(0, 200, 0.2f, 0.5f), true);
            }
            else if (temperature < 500) {
                AppearanceController.SetTemperature(temperature.Remap(200, 500, 0.5f, 0.65f), true);
            }
            else if (temperature < 1600) {
                AppearanceController.SetTemperature(temperature.Remap(500, 1000, 0.65f, 0.8f), true);
            }
            else if (temperature < 2000) {
                AppearanceController.SetTemperature(temperature.Remap(1000, 2000, 0.8f, 1.0f), true);
            }
            else {
                AppearanceController.SetTemperature(1.0f, true);
            }
        }

        public float Age
        {
            // Measures wall-clock time from CreatedAt using local time. If OnLaunch never ran and
            // nothing was loaded, CreatedAt is 0, and the result is the seconds elapsed since
            // DateTime's zero tick.
            get { return (float) new TimeSpan(DateTime.Now.Ticks - CreatedAt).TotalSeconds; }
        }
		
        public bool IsLaunched {
            get { return isLaunched;  }
            set { isLaunched = value; } 
        }

        public bool IsDestroyed {
            // Dereferences DestructionHandler, so this is only valid after Initialize.
            get { return DestructionHandler.IsDestroyed;  }
        }

        public AppearanceController AppearanceController { get; set; }
        public BodyDestructionHandler DestructionHandler { get; set; }
        public BodyEventHandler EventHandler { get; set; }

        #endregion

        #region METHODS
        /// <summary>
        /// Adds one control per setting to the container. A control appears when its Modifier flag
        /// is set before launch, or its Edit flag is set after launch. The control objects are
        /// taken straight from the UI prefabs container without instantiating them, so each one
        /// drops its old listeners before being bound to this body. onChange is called only when a
        /// value actually changes.
        /// </summary>
        public virtual void PopulateUI(RectTransform container, UnityAction onChange = null) {
			UIPrefabsContainer prefabs = Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs;

			if(Description != null && !Description.Equals(string.Empty) && !IsLaunched) {
                var descriptionContainerObject = prefabs.DescriptionContainer;
                var descriptionContainer = descriptionContainerObject.GetComponent<DescriptionContainerView>();
                descriptionContainer.Text.text = Description;
				descriptionContainer.transform.SetParent(container, false);
				descriptionContainer.transform.SetAsLastSibling ();
			}


            if ((MassModifierEnabled && !IsLaunched) || (MassEditModifierEnabled && IsLaunched)) {
                var massContainerObject = prefabs.MassSliderContainer;
                var massContainer = massContainerObject.GetComponent<MassSliderContainerView>();
                massContainer.Label.text = "Mass";
                // Listeners are cleared before the range and value are set, and the new listener
                // is added afterwards. Setting the value therefore reaches neither an earlier
                // body's callback nor this one's.
                massContainer.Slider.onValueChanged.RemoveAllListeners();
                massContainer.Slider.minValue = MinMass;
                massContainer.Slider.maxValue = MaxMass;
				massContainer.Slider.value = Mass;

                massContainer.Slider.onValueChanged.AddListener(delegate(float value) {
                    var oldValue = Mass;
                    Mass = value;
                    // The Mass setter already resizes when density is non-zero; this call also
                    // resizes a launched body whose density is 0.
                    if (IsLaunched) {
                        AppearanceController.CalculateSize(1.0f);
                    }
                    if (value != oldValue && onChange != null) {
                        onChange();
                    }
                });

                massContainer.transform.SetParent(container, false);
                massContainer.transform.SetAsLastSibling();
                // Called after the control has been parented and moved to the end of the
                // container.
                massContainer.Initialize(Type);
            }

            if ((RepulsiveGravityModifierEnabled && !IsLaunched) || (RepulsiveGravityEditModifierEnabled && IsLaunched)) {
                var repulsiveGravitySwitchObject = prefabs.RepulsiveGravitySwitchContainer;
                // The repulsive-gravity switch uses the same PositionLockedSwitchContainer
                // component type as the position-lock switch, only on a different object and with
                // a different label.
                var repulsiveGravitySwitch = repulsiveGravitySwitchObject.GetComponent<PositionLockedSwitchContainer>();
                repulsiveGravitySwitch.Label.text = "Repulsive";
                repulsiveGravitySwitch.OnSwitch.RemoveAllListeners();
                // The state is set while no listener is attached, so restoring it does not count
                // as a user change.
                repulsiveGravitySwitch.SetState(IsRepulsiveGravity);
                repulsiveGravitySwitch.OnSwitch.AddListener(delegate (bool value)
                {
                    var oldValue = IsRepulsiveGravity;
                    IsRepulsiveGravity = value;
                    if (!value.Equals(oldValue) && onChange != null) {
                        onChange();
                    }
                });

                repulsiveGravitySwitch.transform.SetParent(container, false);
                repulsiveGravitySwitch.transform.SetAsLastSibling();
            }

            if ((DensityModifierEnabled && !IsLaunched) || (DensityEditModifierEnabled && IsLaunched)) {
                var densitySpinnerContainerObject = prefabs.IntegerSpinnerContainer;
                var densitySpinnerContainer = densitySpinnerContainerObject.GetComponent<IntegerSpinnerContainerView>();
                densitySpinnerContainer.Label.text = "Density";
                densitySpinnerContainer.Spinner.OnValueChanged.RemoveAllListeners();
                // Density is limited to 1 through int.MaxValue. The current value is truncated
                // toward zero for display, so 5.7 shows as 5.
                densitySpinnerContainer.Spinner.UpperLimit = int.MaxValue;
                densitySpinnerContainer.Spinner.LowerLimit = 1;
                densitySpinnerContainer.Spinner.DefaultValue = (int)Density;

                densitySpinnerContainer.Spinner.OnValueChanged.AddListener(delegate (int value)
                {
                    var oldValue = Density;
                    Density = value;
                    if (IsLaunched)
                    {
                        AppearanceController.CalculateSize(1.0f);
                    }
                    if (value != oldValue && onChange != null)
                    {
                        onChange();
                    }
                });


                densitySpinnerContainer.transform.SetParent(container, false);
                densitySpinnerContainer.transform.SetAsLastSibling();
                // Init runs last, after the limits, default value and listener are in place.
                densitySpinnerContainer.Spinner.Init();
            }


            if ((PositionLockedModifierEnabled && !IsLaunched) || (PositionLockedEditModifierEnabled && IsLaunched)) {
                var positionLockedSwitchObject = prefabs.PositionLockedSwitchContainer;
                var positionLockedSwitch = positionLockedSwitchObject.GetComponent<PositionLockedSwitchContainer>();
                positionLockedSwitch.Label.text = "Position";
                positionLockedSwitch.OnSwitch.RemoveAllListeners();
                positionLockedSwitch.SetState(IsPositionLocked);
                positionLockedSwitch.OnSwitch.AddListener(delegate (bool value)
                {
                    var oldValue = IsPositionLocked;
                    IsPositionLocked = value;
                    if (!value.Equals(oldValue) && onChange != null) {
                        onChange();
                    }
                });

                positionLockedSwitch.transform.SetParent(container, false);
                positionLockedSwitch.transform.SetAsLastSibling();
            }

            if ((SpinSpeedModifierEnabled && !IsLaunched) || (SpinSpeedEditModifierEnabled && IsLaunched)) {
                var spinSpeedSliderContainerObject = prefabs.SpinSpeedSliderContainer;
                var spinSpeedSliderContainer = spinSpeedSliderContainerObject.GetComponent<SpinSpeedSliderContainerView>();
                spinSpeedSliderContainer.Label.text = "Spin Speed";
                spinSpeedSliderContainer.Slider.onValueChanged.RemoveAllListeners();
                spinSpeedSliderContainer.Slider.minValue = -30.0f;
                spinSpeedSliderContainer.Slider.maxValue = 30.0f;
                // The range is -30 to 30 RPM. The change check reads SpinSpeed back after the
                // write, so on a body without spin it stays 0 and onChange never fires.
                spinSpeedSliderContainer.Slider.value = SpinSpeed;

                spinSpeedSliderContainer.Slider.onValueChanged.AddListener(delegate (float value) {
                    var oldValue = SpinSpeed;
                    SpinSpeed = value;
                    if (SpinSpeed != oldValue && onChange != null) {
                        onChange();
                    }
                });

                spinSpeedSliderContainer.transform.SetParent(container, false);
                spinSpeedSliderContainer.transform.SetAsLastSibling();
                spinSpeedSliderContainer.Init();
            }

            if ((SpinAngleModifierEnabled && !IsLaunched) || (SpinAngleEditModifierEnabled && IsLaunched)) {
                var spinAngleSpinnerContainerObject = prefabs.IntegerSpinnerContainer;
                var spinAngleSpinnerContainer = spinAngleSpinnerContainerObject.GetComponent<IntegerSpinnerContainerView>();
                spinAngleSpinnerContainer.Label.text = "Tilt Angle";
                spinAngleSpinnerContainer.Spinner.OnValueChanged.RemoveAllListeners();
                // Tilt is limited to -45 through 45 degrees, and the current angle is truncated to
                // an int for the spinner.
                spinAngleSpinnerContainer.Spinner.UpperLimit = 45;
                spinAngleSpinnerContainer.Spinner.LowerLimit = -45;
                spinAngleSpinnerContainer.Spinner.DefaultValue = (int)SpinAngle;

                spinAngleSpinnerContainer.Spinner.OnValueChanged.RemoveAllListeners();
                spinAngleSpinnerContainer.Spinner.OnValueChanged.AddListener(delegate(int value) {
                    // The rotation is reset before SpinAngle is written. With spin present, the
                    // setter replaces the rotation again; without spin, the body is left at
                    // identity and the angle is not stored.
                    transform.localRotation = Quaternion.identity;
                    var oldValue = SpinAngle;
                    SpinAngle = value;
                    if (value != oldValue && onChange != null) {
                        onChange();
                    }
                });

                spinAngleSpinnerContainer.transform.SetParent(container, false);
                spinAngleSpinnerContainer.transform.SetAsLastSibling();

                spinAngleSpinnerContainer.Spinner.Init();
            }

            if ((RingColorModifierEnabled && !IsLaunched) || (RingColorEditModifierEnabled && IsLaunched)) {
                var ringSpinnerContainerObject = prefabs.RingSpinnerContainer;
                var ringSpinnerContainer = ringSpinnerContainerObject.GetComponent<RingSpinnerContainerView>();
                ringSpinnerContainer.Label.text = "Ring";
                ringSpinnerContainer.Spinner.OnValueChanged.RemoveAllListeners();
                ringSpinnerContainer.Spinner.Options = Bootstrap.GetInstance().Resources.Constants.DefaultRingColors;

                // Finds the current ring colours among the default options by ==. If several
                // match, the last one wins; if none match, index 0 is selected.
                var index = 0;
                for (var i = 0; i < ringSpinnerContainer.Spinner.Options.Length; i++) {
                    if (ringSpinnerContainer.Spinner.Options[i] == RingColor)
                    {
                        index = i;
                    }
                }

                ringSpinnerContainer.Spinner.DefaultIndex = index;

                ringSpinnerContainer.Spinner.OnValueChanged.RemoveAllListeners();
                ringSpinnerContainer.Spinner.OnValueChanged.AddListener(delegate (ColorArray value) {
                    var oldValue = RingColor;
                    // Assigning an option that does not have exactly two colours removes the ring,
                    // as the RingColor setter does.
                    RingColor = value;
                    if (!value.Equals(oldValue) && onChange != null) {
                        onChange();
                    }
                });

                ringSpinnerContainer.transform.SetParent(container, false);
                ringSpinnerContainer.transform.SetAsLastSibling();

                ringSpinnerContainer.Spinner.Init();
            }


        }

        /// <summary>
        /// Marks the body launched and stamps its creation time before anything else runs.
        /// Achievement checks, unlock checks and the appearance controller therefore all see a
        /// launched body.
        /// </summary>
        public virtual void OnLaunch() {
            IsLaunched = true;
            CreatedAt = System.DateTime.Now.Ticks;

            if (GetComponent<BodyTrail>() != null) {
                GetComponent<BodyTrail>().Initialize();
            }


            if (GetComponent<BodyNameOverlay>() != null) {
                GetComponent<BodyNameOverlay>().Initialize();
            }

            // Reuses an existing Rigidbody if there is one, so launching twice does not add a
            // second.
            if (GetComponent<Rigidbody>() == null) {
                rigidBody = gameObject.AddComponent<Rigidbody>();
            } else {
                rigidBody = GetComponent<Rigidbody>();
            }
            // Kinematic, so Unity's physics does not move the body. Its motion comes only from
            // FixedUpdate and Update.
            rigidBody.isKinematic = true;
            rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            rigidBody.interpolation = RigidbodyInterpolation.None;

            if (DestructionHandler.RocheHandler != null) {
                // The Roche handler is moved under the game's Universe with its local values kept,
                // so it no longer follows this body's transform.
                DestructionHandler.RocheHandler.transform.SetParent(Bootstrap.GetInstance().Game.Universe, false);
            }

            Bootstrap.GetInstance().Achievements.CheckOnLaunchAchievments(this);
            Bootstrap.GetInstance().Progress.CheckOnLaunchUnlocks(this);

            AppearanceController.OnLaunch();

            // Trail size is recalculated for the whole game after each launch.
            Bootstrap.GetInstance().Game.RecalculateTrailSize();
        }

        /// <summary>
        /// Copies this body's settings onto the specified bodies.
        /// </summary>
        /// <param name="bodies">Bodies.</param>
        public virtual void Clone(List<SimpleBody> bodies) {
            // For each target, the flags are copied before their values. Mass is set before
            // Density, so a launched target checks its old density when resizing. Locking a
            // target's position zeroes its velocity, and spin values are dropped on targets
            // without spin. Name, seed, type and temperature are not copied.
            foreach (var body in bodies) {
                body.MassModifierEnabled = MassModifierEnabled;
                body.MassEditModifierEnabled = MassEditModifierEnabled;
                body.Mass = Mass;

                body.IsRepulsiveGravity = IsRepulsiveGravity;
                body.RepulsiveGravityModifierEnabled = RepulsiveGravityModifierEnabled;
                body.RepulsiveGravityEditModifierEnabled = RepulsiveGravityEditModifierEnabled;

                body.DensityModifierEnabled = DensityModifierEnabled;
                body.DensityEditModifierEnabled = DensityEditModifierEnabled;

                body.Density = Density;

                body.PositionLockedModifierEnabled = PositionLockedModifierEnabled;
                body.PositionLockedEditModifierEnabled = PositionLockedEditModifierEnabled;
                body.IsPositionLocked = IsPositionLocked;

                body.SpinSpeedModifierEnabled = SpinSpeedModifierEnabled;
                body.SpinSpeedEditModifierEnabled = SpinSpeedEditModifierEnabled;
                body.SpinSpeed = SpinSpeed;

                body.SpinAngleModifierEnabled = SpinAngleModifierEnabled;
                body.SpinAngleEditModifierEnabled = SpinAngleEditModifierEnabled;
                body.SpinAngle = SpinAngle;

                body.RingColorEditModifierEnabled	= RingColorEditModifierEnabled;
                body.RingColorModifierEnabled		= RingColorModifierEnabled;
                // A null or non-two-colour value removes the target's ring, and a valid value
                // creates one if the target has none.
                body.RingColor						= RingColor;
            }
        }
        #endregion

        #region ACTIONS
        /// <summary>
        /// Must be called before the body is used. It stores the collaborators, resets
        /// CollisionCount, records the starting type, and sets the mass range for the type; for
        /// example, a Planet gets 0.1 to 10.
        /// </summary>
        public virtual void Initialize(AppearanceController appearanceController, BodyEventHandler eventHandler, BodyDestructionHandler destructionHandler, BodySpin spin) {
            this.AppearanceController = appearanceController;
            this.DestructionHandler = destructionHandler;
            this.EventHandler = eventHandler;
            this.spin = spin;

            this.CollisionCount = 0;

            this.OrigionalBodyType = this.Type;

            switch (this.Type) {
                case BodyType.Meteor:
                    this.MinMass = 0.001f;
                    this.MaxMass = 0.005f;
                    break;
                case BodyType.Moon:
                    this.MinMass = 0.01f;
                    this.MaxMass = 0.1f;
                    break;
                case BodyType.Planet:
                    this.MinMass = 0.1f;
                    this.MaxMass = 10f;
                    break;
                case BodyType.GasGiant:
                    this.MinMass = 100f;
                    this.MaxMass = 500f;
                    break;
                case BodyType.Star:
                    // Only these four sub-types set a range. Any other Star sub-type, such as
                    // RedSuperGiant, keeps whatever MinMass and MaxMass were already set.
                    if (this.SubType == BodySubType.YellowStar) {
                        this.MinMass = 2000;
                        this.MaxMass = 5000;
                    }
                    else if (this.SubType == BodySubType.RedGiant) {
                        this.MinMass = 2000;
                        this.MaxMass = 5000;
                    }
                    else if (this.SubType == BodySubType.BlueGiant) {
                        this.MinMass = 5000;
                        this.MaxMass = 10000;
                    }
                    else if (this.SubType == BodySubType.WhiteDwarf) {
                        this.MinMass = 2000;
                        this.MaxMass = 5000;
                    }

                    break;
                // Covers every other type, including BlackHole, Launcher and the later members,
                // with a range of 0 to 100.
                default:
                    this.MinMass = 0f;
                    this.MaxMass = 100f;
                    break;
            }
        }

        public void ApplyForce(Vector3 force) {
            // Forces accumulate and are consumed together by the next integrating FixedUpdate.
            this.force += force;
        }

        

        void FixedUpdate() {
            // Skips integration while the mass is 0, which also prevents a division by zero. It
            // also skips for a body that is unlaunched, locked or destroyed; IsDestroyed is only
            // reached once the earlier checks pass.
            if (Mass == 0 || !IsLaunched || IsPositionLocked || IsDestroyed) {
                return;
            }
            // Velocity is updated first and position then uses the new velocity. For example,
            // force (10,0,0), mass 2, fixedDeltaTime 0.02 and timeScale 1 add (0.1,0,0) to the
            // velocity, and the position then moves by velocity × 0.02.
            Velocity += (force / Mass) * Time.fixedDeltaTime * Time.timeScale;
            Position += Velocity * Time.fixedDeltaTime * Time.timeScale;
            force = Vector3.zero;
        }

        void Update() {
            if (!IsLaunched || IsPositionLocked || IsDestroyed || DestructionHandler.IsDestroyed) {
                return;
            }
            // Draws the body between the last two simulated positions using the shared LerpTime
            // factor from the game's physics.
            transform.position = Vector3.Lerp(previousPosition, position, Bootstrap.GetInstance().Game.Physics.LerpTime);
        }

        public void TriggerDestruction() {
            // Passes null to the destruction handler's TriggerDestruction.
            DestructionHandler.TriggerDestruction(null);
        }


        /// <summary>
        /// Plays the audio clip.
        /// </summary>
        /// <param name="clip">Clip.</param>
        public void PlayAudioClip(AudioClip clip) {
            var audioSource = gameObject.GetComponent<AudioSource>();
            if (audioSource == null) {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
            audioSource.clip = clip;
            // Mathf.Lerp clamps its factor to 0..1, so the hearing range runs from 500 at mass 0
            // to 2000 at mass 100000 or more. A mass of 50000 gives 2000 × 0.625 = 1250.
            audioSource.maxDistance = 2000f * Mathf.Lerp(0.25f, 1f, Mass / 100000f);
            audioSource.spatialize = true;
            audioSource.spatialBlend = 1.0f;
            audioSource.loop = false;
            audioSource.playOnAwake = false;

            // Uses the shared rolloff curve from the audio resources with fully 3D blending.
            audioSource.rolloffMode = AudioRolloffMode.Custom;
            audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, Bootstrap.GetInstance().Audio.RolloffCurve);

            uk.co.lorririo.components.AudioManager.GetInstance().PlaySoundFX(audioSource);
        }

        /// <summary>
        /// Temperature is written from the raw field. Name may be null if it was never set.
        /// </summary>
        public virtual JSONObject ToJSON() {
            var o = new JSONObject();

            o.AddField("Type", Type.ToString());
            o.AddField("SubType", SubType.ToString());
            o.AddField("OriginalBodyType", OrigionalBodyType.ToString());

            o.AddField("Name", Name);
            o.AddField("Seed", seed);

            // Modifiers
            o.AddField("Mass", Mass);
            o.AddField("MassModifierEnabled", MassModifierEnabled);
            o.AddField("MassEditModifierEnabled", MassEditModifierEnabled);

            o.AddField("Density", Density);
            o.AddField("DensityModifierEnabled", DensityModifierEnabled);
            o.AddField("DensityEditModifierEnabled", DensityEditModifierEnabled);

            o.AddField("IsRepulsiveGravity", IsRepulsiveGravity);
            o.AddField("RepulsiveGravityModifierEnabled", RepulsiveGravityModifierEnabled);
            o.AddField("RepulsiveGravityEditModifierEnabled", RepulsiveGravityEditModifierEnabled);

            o.AddField("IsPositionLocked", IsPositionLocked);
            o.AddField("PositionLockedModifierEnabled", PositionLockedModifierEnabled);
            o.AddField("PositionLockedEditModifierEnabled", PositionLockedEditModifierEnabled);


            o.AddField("SpinSpeed", SpinSpeed);
            o.AddField("SpinSpeedModifierEnabled", SpinSpeedModifierEnabled);
            o.AddField("SpinSpeedEditModifierEnabled", SpinSpeedEditModifierEnabled);

            o.AddField("SpinAngle", SpinAngle);
            o.AddField("SpinAngleModifierEnabled", SpinAngleModifierEnabled);
            o.AddField("SpinAngleEditModifierEnabled", SpinAngleEditModifierEnabled);
            o.AddField("Position", Position.ToJSON());
            o.AddField("Velocity", Velocity.ToJSON());
            o.AddField("CreatedAt", CreatedAt);
            o.AddField("Temperature", temperature);

            o.AddField("CollisionCount", CollisionCount);

            o.AddField("IsLaunched", IsLaunched);


            o.AddField("RingColorModifierEnabled", RingColorModifierEnabled);
            o.AddField("RingColorEditModifierEnabled", RingColorEditModifierEnabled);

            o.AddField("ExtraSpecialBodyIndex", ExtraSpecialBodyIndex);

            // Non-Special bodies always save -1 here, whatever the field holds.
            if (SubType == BodySubType.Special)
            {
                o.AddField("SpecialBodyTextureIndex", SpecialBodyTextureIndex);
            } else
            {
                o.AddField("SpecialBodyTextureIndex", -1);
            }


            // The RingColor key is omitted for a body without a ring.
            if (RingColor != null)
            {
                o.AddField("RingColor", RingColor.ToJSON());
            }

            // HasLife is always written, and the Life data is added only when a PlanetLifeHandler
            // is attached.
            if (GetComponent<PlanetLifeHandler>() != null) {
                o.AddField("HasLife", true);
                o.AddField("Life", GetComponent<PlanetLifeHandler>().ToJSON());
            } else {
                o.AddField("HasLife", false);
            }
            return o;
        }

        void OnDestroy()
        {
            // Subtracts this body's lights from the game's running light count.
            // GetComponentsInChildren without includeInactive skips lights on inactive children,
            // so those are not subtracted.
            var lights = GetComponentsInChildren<Light>();
            if (lights != null) {
                Bootstrap.GetInstance().Game.LightCount -= lights.Length;
            }
        }

        #endregion
    }
}
