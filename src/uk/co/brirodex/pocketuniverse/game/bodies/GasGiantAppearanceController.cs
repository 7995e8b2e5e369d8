/*
 * Drives a gas giant's look through two materials on its renderer: slot 0 holds the banded surface
 * and slot 1 the atmosphere. Each visual property has a public setter that records the target
 * value and starts a blender toward it. Each blender then calls back a private Set method with
 * in-between values, and that method writes the shader parameter. Calling a Set method directly
 * writes the value at once. Initialize must run before any setter because it fetches the materials
 * and builds the blenders, and OnUpdate must run every frame to advance them.
 */
using UnityEngine;
using UnityEngine.Events;
using uk.co.lorririo.components.blender;
using DG.Tweening;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
	public class GasGiantAppearanceController : TexturedBodyApearanceController
	{
		private Material surfaceMaterial;
		private Material atmosphereMaterial;
		private CustomOpaqueGradient gradient;
		private float turbulence;
		private float turbulenceSpeed;
		private int layers;
		private ColorArray colorArray;
		private Color atmosphereColor = new Color();

		private CustomOpaqueGradientBlender gradientBlender;
		private ColorBlender atmosphereColorBlender;
		private FloatBlender turbulenceBlender;
		private FloatBlender turbulenceSpeedBlender;
		private FloatBlender temperatureBlender;

		// two crater points will be supported for now!
		private int craterIndex = 0;
		/// <summary>
		/// Target strengths of the two heat points; OnUpdate decays them and their blenders ease
		/// the shader values toward them.
		/// </summary>
		private float heatPoint1Influence = 0;
		private float heatPoint2Influence = 0;
		private FloatBlender heatPoint2InfluenceBlender;
		private FloatBlender heatPoint1InfluenceBlender;

		/// <summary>
		/// Accumulates Time.deltaTime in OnUpdate; reaching the physics temperature interval
		/// triggers a decay step and a reset to zero.
		/// </summary>
		private float timeSinceTemperatureUpdate;

		public int Layers
		{
			get
			{
				return this.layers;
			}
			set {
				this.SetLayers(value);
			}
		}

		/// <summary>
		/// Rebuilds the gradient with no blending; RecalculateGradientImmediately returns early
		/// until a colour array is set, so the gradient appears once both layers and colours exist.
		/// </summary>
		public void SetLayers(int value) {
			this.layers = value;
			RecalculateGradientImmediately();
		}

		public CustomOpaqueGradient Gradient
		{
			get
			{
				return this.gradient;
			}
			// Stores the target and blends toward it with a duration argument of 5; the blender
			// renders intermediate gradients through SetGradient.
			set {
				this.gradient = value;
				this.gradientBlender.BlendTo(value, 5);
			}
		}

		/// <summary>
		/// Rasterises the gradient along the texture height: row j takes the colour at j/height, so
		/// row 32 of a 64-row texture samples 0.5, and each row is one flat colour, giving
		/// horizontal bands. Only with initialize does it replace the stored target and reset the
		/// blender, so blender callbacks leave the target untouched.
		/// </summary>
		private void SetGradient(CustomOpaqueGradient gradient, bool initialize = false)
		{
			if (initialize)
			{
				this.gradient = gradient;
				this.gradientBlender.Initialize(gradient);
			}

			// Render gradient to texture.
			for (int j = 0; j < this.texturer.Textures[0].height; j++)
			{
				Color color = gradient.Evaluate(((float) j / (float) this.texturer.Textures[0].height));
				for (int i = 0; i < this.texturer.Textures[0].width; i++)
				{
					this.texturer.Textures[0].SetPixel(i, j, color);
				}
			}
			this.texturer.Textures[0].wrapMode = TextureWrapMode.Repeat;
			// Apply uploads the SetPixel edits to the GPU copy of the texture.
			this.texturer.Textures[0].Apply();

			surfaceMaterial.SetTexture("_MainTex", this.texturer.Textures[0]);
		}

		public ColorArray ColorArray
		{
			// Takes the first colour as the atmosphere colour, so the array needs at least one
			// entry, then blends in a new gradient.
			set
			{
				this.colorArray = value;

				this.AtmosphereColor = this.colorArray.Colors[0];
				this.RecalculateGradient();
			}
		}

		/// <summary>
		/// Immediate counterpart of the ColorArray setter: atmosphere colour and gradient are
		/// applied with no blending.
		/// </summary>
		public void SetColorArray(ColorArray colors) {
			this.colorArray = colors;
			this.SetAtmosphereColor(this.colorArray.Colors[0], true);
			this.RecalculateGradientImmediately();
		}

		public Color AtmosphereColor
		{
			get
			{
				return this.atmosphereColor;
			}
			set {
				this.atmosphereColor = value;
				this.atmosphereColorBlender.BlendTo(value, 2.5f);
			}
		}

		/// <summary>
		/// Thickness and falloff are rewritten as fixed values on every call; initialize only
		/// updates the stored colour and does not touch the blender.
		/// </summary>
		private void SetAtmosphereColor(Color color, bool initialize = false)
		{
			if (initialize)
			{
				this.atmosphereColor = color;
			}
			this.atmosphereMaterial.SetColor("_AtmosphereColor", color);
			this.atmosphereMaterial.SetFloat("_AtmosphereThickness", 0.05f);
			this.atmosphereMaterial.SetFloat("_AtmosphereFalloff", 10);
		}

		public float Turbulence
		{
			get
			{
				return this.turbulence;
			}
			set {
				this.turbulence = value;
				this.turbulenceBlender.BlendTo(value, 1f);
			}
		}

		private void SetTurbulence(float value, bool initialize = false)
		{
			if (initialize)
			{
				this.turbulence = value;
			}
			this.surfaceMaterial.SetFloat("_Turbulence", value);
		}

		public float TurbulenceSpeed
		{
			get
			{
				return this.turbulenceSpeed;
			}
			set {
				this.turbulenceSpeed = value;
				this.turbulenceSpeedBlender.BlendTo(value, 1f);
			}
		}

		private void SetTurbulenceSpeed(float value, bool initialize = false)
		{
			if (initialize)
			{
				this.turbulenceSpeed = value;
			}
			this.surfaceMaterial.SetFloat("_TurbulenceSpeed", value);
		}

		public override float Temperature
		{
			get
			{
				return this.temperature;
			}
			set
			{
				this.temperature = value;
				temperatureBlender.BlendTo(value, 2.5f);
			}
		}

		/// <summary>
		/// Only the surface receives the temperature; the atmosphere's _Temperature is always set
		/// to zero.
		/// </summary>
		public override void SetTemperature(float temperature, bool initialize = false)
		{
			if (initialize)
			{
				this.temperatureBlender.Initialize(temperature);
				this.temperature = temperature;
			}
			this.surfaceMaterial.SetFloat("_Temperature", temperature);
			this.atmosphereMaterial.SetFloat("_Temperature", 0);
		}

		public float HeatPoint1Influence
		{
			get
			{
				return this.heatPoint1Influence;
			}
			set
			{
				this.heatPoint1Influence = value;
				this.heatPoint1InfluenceBlender.BlendTo(value, 1f);
			}
		}

		private void SetHeatPoint1Influence(float influence, bool initialize = false)
		{
			if (initialize)
			{
				this.heatPoint1Influence = influence;
				this.heatPoint1InfluenceBlender.Initialize(influence);
			}
			this.surfaceMaterial.SetFloat("_HP1Influence", influence);
		}

		public float HeatPoint2Influence
		{
			get
			{
				return this.heatPoint2Influence;
			}
			set
			{
				this.heatPoint2Influence = value;
				this.heatPoint2InfluenceBlender.BlendTo(value, 1f);
			}
		}

		private void SetHeatPoint2Influence(float influence, bool initialize = false)
		{
			if (initialize)
			{
				this.heatPoint2Influence = influence;
				this.heatPoint2InfluenceBlender.Initialize(influence);
			}
			this.surfaceMaterial.SetFloat("_HP2Influence", influence);
		}

		/// <summary>
		/// Material slots are read after the base setup. Every blender callback passes no
		/// initialize flag, so blended frames change shader values but not the stored targets.
		/// </summary>
		public override void Initialize(SimpleBody body, BodyTexturer texturer, int seed)
		{
			base.Initialize(body, texturer, seed);
			this.surfaceMaterial = this.renderer.materials[0];
			this.atmosphereMaterial = this.renderer.materials[1];

			this.gradientBlender = new CustomOpaqueGradientBlender(delegate(CustomOpaqueGradient value) {
				this.SetGradient(value);
			});

			this.atmosphereColorBlender = new ColorBlender(delegate(Color value) {
				this.SetAtmosphereColor(value);
			});

			this.turbulenceBlender = new FloatBlender(delegate(float value) {
				this.SetTurbulence(value);
			});

			this.turbulenceSpeedBlender = new FloatBlender(delegate(float value) {
				this.SetTurbulenceSpeed(value);
			});

			this.temperatureBlender = new FloatBlender(delegate(float value) {
				this.SetTemperature(value);
			});

			this.heatPoint1InfluenceBlender = new FloatBlender(delegate(float value) {
				this.SetHeatPoint1Influence(value);
			});

			this.heatPoint2InfluenceBlender = new FloatBlender(delegate(float value) {
				this.SetHeatPoint2Influence(value);
			});
		}

		/// <summary>
		/// Merges the small body's look into the large body's controller. When colour arrays
		/// differ, the result has the longer length and the shorter array wraps by modulo: with 3
		/// large and 2 small colours, entry 2 lerps large[2] with small[0]. The blended array is
		/// appended to largeBody.Colors and applied with blending.
		/// </summary>
		public void Blend (GasGiantBody largeBody, GasGiantBody smallBody, float ratio)
		{
			GasGiantAppearanceController largeController = (GasGiantAppearanceController) largeBody.AppearanceController;
			GasGiantAppearanceController smallController = (GasGiantAppearanceController) smallBody.AppearanceController;
			ColorArray blendedColors = new ColorArray();
			if (!largeBody.Color.Equals(smallBody.Color))
			{
				if (largeBody.Color.Colors.Length > smallBody.Color.Colors.Length)
				{
					blendedColors.Colors = new Color[largeBody.Color.Colors.Length];
					for (int i = 0; i < largeBody.Color.Colors.Length; i++)
					{
						blendedColors.Colors[i] = Color.Lerp(largeBody.Color.Colors[i], smallBody.Color.Colors[i % smallBody.Color.Colors.Length], ratio);
					}
				}
				else
				{
					blendedColors.Colors = new Color[smallBody.Color.Colors.Length];
					for (int i = 0; i < smallBody.Color.Colors.Length; i++)
					{
						blendedColors.Colors[i] = Color.Lerp(largeBody.Color.Colors[i % largeBody.Color.Colors.Length], smallBody.Color.Colors[i], ratio);
					}
				}

				largeBody.Color = blendedColors;
				ColorArray[] colors = new ColorArray[largeBody.Colors.Length+1];
				for (int i = 0; i < largeBody.Colors.Length; i++)
				{
					colors[i] = largeBody.Colors[i];
				}
				colors[largeBody.Colors.Length] = blendedColors;
				largeBody.Colors = colors;
				largeController.ColorArray = blendedColors;
				// Lerps between the two controllers' stored targets, not between the colours
				// currently shown.
				largeController.AtmosphereColor = Color.Lerp(largeController.atmosphereColor, smallController.atmosphereColor, ratio);
			}
			if (largeBody.SubType != SimpleBody.BodySubType.Special)
			{
				// The cast truncates: 4 and 7 layers at ratio 0.5 give 5.5, stored as 5.
				largeController.Layers = (int) Mathf.Lerp(largeController.Layers, smallController.Layers, ratio);
				largeController.Turbulence = Mathf.Lerp(largeController.Turbulence, smallController.Turbulence, ratio);
				largeController.TurbulenceSpeed = Mathf.Lerp(largeController.TurbulenceSpeed, smallController.TurbulenceSpeed, ratio);
			}
		}

		/// <summary>
		/// Seeding Unity's global Random with the body seed makes equal seeds, layer counts and
		/// colours produce the same gradient; it also resets the global random state for every
		/// later caller. Each layer gets one key, a random palette colour brightened or darkened by
		/// up to 0.8.
		/// </summary>
		public void RecalculateGradient()
		{
			if (this.layers <= 0 || this.colorArray == null)
			{
				return;
			}
			UnityEngine.Random.InitState(this.body.Seed);

			CustomOpaqueGradient newGradient = new CustomOpaqueGradient(new GradientColorKey[0]);
			for (int i = 0; i < layers; i++)
			{
				// Layers are spread evenly from 0 to 1; a single layer sits at 0.5.
				float fi = layers > 1 ? (float) i / (float) (layers - 1) : 0.5f;
				// The cubic packs keys near the middle and spreads them toward the ends: with 3
				// layers, fi 0, 0.5 and 1 map to 0.125, 0.5 and 0.875.
				float time = 0.3f * (6 * Mathf.Pow(fi - 0.5f, 3) + (fi - 0.5f)) + 0.5f;
				Color color = this.colorArray.Colors.Random();
				if (UnityEngine.Random.Range(0f, 1f) > 0.5)
				{
					color = color.Brighten(UnityEngine.Random.Range(0f, 0.8f));
				}
				else
				{
					color = color.Darken(UnityEngine.Random.Range(0f, 0.8f));
				}
				newGradient.AddColorKey(new GradientColorKey(color, time));
			}
			this.Gradient = newGradient;
		}

		/// <summary>
		/// Same generation as RecalculateGradient but applied at once through SetGradient with
		/// initialize, so the texture updates this call and the blender is reset.
		/// </summary>
		public void RecalculateGradientImmediately()
		{
			if (this.layers <= 0 || this.colorArray == null)
			{
				return;
			}
			UnityEngine.Random.InitState(this.body.Seed);

			CustomOpaqueGradient newGradient = new CustomOpaqueGradient(new GradientColorKey[0]);
			for (int i = 0; i < layers; i++)
			{
				float fi = layers > 1 ? (float) i / (float) (layers - 1) : 0.5f;
				float time = 0.3f * (6 * Mathf.Pow(fi - 0.5f, 3) + (fi - 0.5f)) + 0.5f;
				Color color = this.colorArray.Colors.Random();
				if (UnityEngine.Random.Range(0f, 1f) > 0.5)
				{
					color = color.Brighten(UnityEngine.Random.Range(0f, 0.8f));
				}
				else
				{
					color = color.Darken(UnityEngine.Random.Range(0f, 0.8f));
				}
				newGradient.AddColorKey(new GradientColorKey(color, time));
			}
			this.SetGradient(newGradient, true);
		}

		/// <summary>
		/// The decay check runs before deltaTime is added. Each interval multiplies both influence
		/// targets by 0.9 through their setters, so an influence of 1 falls to 0.729 after three
		/// intervals. All blenders then advance one step.
		/// </summary>
		public override void OnUpdate()
		{
			PhysicsController physics = Bootstrap.GetInstance().Game.Physics;
			if(this.timeSinceTemperatureUpdate >= physics.TimeBetweenTemperatureUpdates)
			{
				this.HeatPoint1Influence *= 0.9f;
				this.HeatPoint2Influence *= 0.9f;
				this.timeSinceTemperatureUpdate = 0;
			}
			
			this.timeSinceTemperatureUpdate += Time.deltaTime;

			this.gradientBlender.Update();
			this.temperatureBlender.Update();
			this.atmosphereColorBlender.Update();
			this.turbulenceBlender.Update();
			this.turbulenceSpeedBlender.Update();
			this.heatPoint1InfluenceBlender.Update();
			this.heatPoint2InfluenceBlender.Update();
		}

		public override void OnLaunch ()
		{
			base.OnLaunch();
			// Re-initializes the gradient and temperature blenders with their current targets once
			// the base launch has run.
			this.gradientBlender.Initialize(this.Gradient);
			this.temperatureBlender.Initialize(this.Temperature);
		}

		/// <summary>
		/// Clears both heat points in the shader only; the stored influence targets and their
		/// blenders keep their values.
		/// </summary>
		public void RemoveCraters()
		{
			this.surfaceMaterial.SetVector("_HeatPoint1", Vector4.zero);
			this.surfaceMaterial.SetFloat("_HP1Influence", 0);
			this.surfaceMaterial.SetVector("_HeatPoint2", Vector4.zero);
			this.surfaceMaterial.SetFloat("_HP2Influence", 0);
		}

		/// <summary>
		/// Returns unless the caller asks for temperature and temperature is enabled in settings.
		/// The world position becomes a unit direction in the body's local frame, and w carries the
		/// size. Slots are filled alternately, so a third crater replaces the first.
		/// </summary>
		public void CreateCrater(Vector3 pos, float size, bool applyTemperature)
		{
			if(!applyTemperature || !Bootstrap.GetInstance().Settings.TemperatureEnabled)
			{
				return;
			}
			// 0. subtract asteroid pos so we have the location on the asteroid relative to it's position
			pos -= base.transform.position;

			// 1. rotate position inverse of asteroids rotation so we get ship position relative to north of the asteroid
			Vector3 rotatedPosition = Quaternion.Inverse(this.transform.rotation) * pos;

			// 2. normalize so it's a direction (magnitude of 1).
			pos = rotatedPosition.normalized;
			
			Vector4 heatPoint = new Vector4(pos.x, pos.y, pos.z, size);

			if( craterIndex == 0 )
			{
				this.surfaceMaterial.SetVector("_HeatPoint1", heatPoint);
			}
			else if( craterIndex == 1)
			{
				this.surfaceMaterial.SetVector("_HeatPoint2", heatPoint);
			}

			++craterIndex;
			// Wraps the index so it cycles 0, 1, 0.
			int craterMax = 2;
			if( craterIndex > craterMax-1 )
			{
				craterIndex -= craterMax;
			}

			// Both influences are reset to full at once, so the older crater is restored along
			// with the new one.
			SetHeatPoint1Influence(1f, true);
			SetHeatPoint2Influence(1f, true);

		}
	}
}
