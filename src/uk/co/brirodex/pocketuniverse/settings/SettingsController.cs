/*
 * Owns the user settings. Start builds a SettingsManager, registers one setting per menu control
 * together with a callback that applies its value, and then loads the stored values. Several
 * callbacks go through properties that push the value to the bodies in the game and write it back
 * into the matching manager setting, so the field, the scene and the manager agree. Those
 * properties, Save and Load all use the manager, so they need Start to have run first.
 */
using uk.co.lorririo.components;
using uk.co.lorririo.components.settingsmanager;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;


namespace uk.co.brirodex.pocketuniverse.settings
{
	public class SettingsController : MonoBehaviour
	{	
		/// <summary>
		/// Defaults to 1 until the sensitivity slider callback overwrites it.
		/// </summary>
		public float Sensitivity = 1f;

		public bool VibrationEnabled;
		public bool GridEnabled;
		private SettingsManager settings;
		private bool trailsEnabled;
		private bool labelsEnabled;
		private float planetSize;
		private bool temperatureEnabled;

		public bool TemperatureEnabled
		{
			get
			{
				return this.temperatureEnabled;
			}
			set
			{
				// Only stores the flag and mirrors it into the Heat setting; no body is touched.
				this.temperatureEnabled = value;
				((BoolSetting)this.settings.GetSetting(Settings.Heat)).Value = this.temperatureEnabled;
			}
		}

		public bool TrailsEnabled
		{
			get
			{
				return this.trailsEnabled;
			}
			set
			{
				this.trailsEnabled = value;

				// Only bodies currently in Game.Bodies are changed. Pooled bodies keep their own
				// trail state.
				List<SimpleBody> bodies = Bootstrap.GetInstance().Game.Bodies;

				foreach (SimpleBody body in bodies)
				{
					if (body == null)
						continue;

					GameObject gameObject = body.GameObject;

					if (gameObject == null)
						continue;

					// Toggles only the first active TrailRenderer found on the body object or its
					// children.
					var trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>();

					if (trailRenderer != null)
						trailRenderer.enabled = value;
				}

				((BoolSetting)this.settings.GetSetting(Settings.DrawTrails)).Value = this.trailsEnabled;
			}
		}				

		public bool LabelsEnabled
		{
			get
			{
				return this.labelsEnabled;
			}
			set
			{
				this.labelsEnabled = value;

				List<SimpleBody> bodies = Bootstrap.GetInstance().Game.Bodies;

				foreach (SimpleBody body in bodies)
				{
					if (body == null)
						continue;

					GameObject gameObject = body.GameObject;

					if (gameObject == null)
						continue;

					BodyNameOverlay bodyNameSetter = gameObject.GetComponent<BodyNameOverlay>();

					// Hides only the name element; the overlay component itself stays enabled.
					if (bodyNameSetter != null)
						bodyNameSetter.Name.gameObject.SetActive(value);
				}

				((BoolSetting)this.settings.GetSetting(Settings.Labels)).Value = this.labelsEnabled;
			}
		}

		public float PlanetSize
		{
			get
			{
				return this.planetSize;
			}
			set
			{
				this.planetSize = value;

				// As with trails, only bodies in Game.Bodies are resized, with an argument of 0.
				List<SimpleBody> bodies = Bootstrap.GetInstance().Game.Bodies;

				foreach (SimpleBody body in bodies)
				{
					if (body != null && body.AppearanceController != null)
						body.AppearanceController.CalculateSize(0f);
				}

				((FloatSetting)this.settings.GetSetting(Settings.PlanetSize)).Value = this.planetSize;
			}
		}
		
		private void Start ()
		{			
			Bootstrap bootstrap = Bootstrap.GetInstance();

			uk.co.brirodex.pocketuniverse.panels.view.SettingsMenuView settingsMenuView = bootstrap.Panels.SettingsMenuView;
						
			// The manager is created here, so any use of the properties before Start would find it
			// null.
			this.settings = new SettingsManager();

			this.settings.RegisterSetting(
				new FloatSliderSetting(Settings.MusicVolume, settingsMenuView.MusicVolumeSlider, (value) =>
				{
					// The volume sliders pass their value straight to the audio system.
					bootstrap.Audio.SetMusicVolume(value);
				})
			);

			this.settings.RegisterSetting(
				new FloatSliderSetting(Settings.SFXVolume, settingsMenuView.SoundFXVolumeSlider, (value) =>
				{
					bootstrap.Audio.SetSFXVolume(value);
				})
			);

			this.settings.RegisterSetting(
				new FloatSliderSetting(Settings.Sensitivity, settingsMenuView.SensitivitySlider, (value) =>
				{
					// Only stored here for other code to read.
					this.Sensitivity = value;
				})
			);

			this.settings.RegisterSetting(
				new IntegerButtonGroupSetting(Settings.GraphicsQuality, settingsMenuView.GraphicsButtonGroup, (value) => 
				{ 
					QualitySettings.SetQualityLevel(value);

					// Level 0 selects the simple planet shader and any higher level the full
					// shader. For example, value 2 sets quality level 2 and selects PlanetShader.
					if (value > 0)
						bootstrap.Resources.Materials.ActivePlanetShader = bootstrap.Resources.Materials.PlanetShader;
					else
						bootstrap.Resources.Materials.ActivePlanetShader = bootstrap.Resources.Materials.PlanetShaderSimple;

					// The swap is applied to three groups (live bodies, pooled bodies and the
					// preview bodies under the selection camera container) so none of them keeps
					// the old shader. Only live bodies get the black hole graphics level.
					foreach (SimpleBody body in bootstrap.Game.Bodies)
					{
						if (body == null)
							continue;

						this.SetActivePlanetShader(body);

						var blackHoleAppearanceController = body.GetComponent<BlackHoleAppearanceController>();

						if (blackHoleAppearanceController != null)
							blackHoleAppearanceController.SetGraphicsLevel(value);
					}

					foreach (Transform bodyPoolObject in bootstrap.Game.BodyPool)
					{
						SimpleBody body = bodyPoolObject.GetComponent<SimpleBody>();

						if (body == null)
							continue;

						this.SetActivePlanetShader(body);
					}

					
					foreach (Transform cameraObject in bootstrap.Game.HeadsUpDisplay.BodySelectionView.CameraManager.Container)
					{
						// Each camera object must have at least one child, and its body must be
						// the first child; GetChild(0) throws on a childless entry.
						SimpleBody body = cameraObject.GetChild(0).GetComponent<SimpleBody>();

						if (body == null)
							continue;

						this.SetActivePlanetShader(body);
					}
					

				})
			);
			

			this.settings.RegisterSetting(
				new BoolSwitchSetting(Settings.Vibration, settingsMenuView.VibrationEnabledSwitch, (value) =>
				{
					this.VibrationEnabled = value;
				})
			);

			this.settings.RegisterSetting(
				new BoolSwitchSetting(Settings.DrawGrid, settingsMenuView.GridEnabledSwitch, (value) =>
				{
					this.GridEnabled = value;

					// The grid object's active state follows the switch directly.
					Bootstrap.GetInstance().Game.Grid.gameObject.SetActive(value);
				})
			);			

			this.settings.RegisterSetting(
				new BoolSwitchSetting(Settings.DrawTrails, settingsMenuView.TrailsEnabledSwitch, (value) =>
				{
					this.TrailsEnabled = value;
				})
			);

			this.settings.RegisterSetting(
				new BoolSwitchSetting(Settings.Heat, settingsMenuView.HeatEnabledSwitch, (value) =>
				{
					this.TemperatureEnabled = value;
				})
			);

			this.settings.RegisterSetting(
				new BoolSwitchSetting(Settings.Labels, settingsMenuView.LabelsEnabledSwitch, (value) =>
				{
					this.LabelsEnabled = value;
				})
			);

			this.settings.RegisterSetting(
				new FloatSliderSetting(Settings.PlanetSize, settingsMenuView.PlanetSizeSlider, (value) =>
				{
					this.PlanetSize = value;
				})
			);

			// Load runs only after every setting is registered, so each stored value has a
			// registered setting to go to.
			this.Load();
		}

		public void Save ()
		{
			this.settings.Save();
		}

		public void Load ()
		{								
			this.settings.Load();
		}

		public void OnFirstLaunch ()
		{

		}

		/// <summary>
		/// Only the first material of the renderer is considered. In Unity, reading materials gives
		/// the renderer its own copies, so the change affects only this body.
		/// </summary>
		private void SetActivePlanetShader (SimpleBody body)
		{
			MeshRenderer meshRenderer = body.GetComponent<MeshRenderer>();

			if (meshRenderer == null)
				return;

			Material material = meshRenderer.materials[0];

			if (material == null)
				return;

			// Shaders are compared by reference, so only materials on one of the two planet
			// shaders are switched; materials on any other shader are left as they are.
			if (material.shader == Bootstrap.GetInstance().Resources.Materials.PlanetShader || material.shader == Bootstrap.GetInstance().Resources.Materials.PlanetShaderSimple)
				material.shader = Bootstrap.GetInstance().Resources.Materials.ActivePlanetShader;
		}
	}
}
