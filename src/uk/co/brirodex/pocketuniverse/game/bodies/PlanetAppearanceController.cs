/*
 * Drives a planet's surface and atmosphere materials from its appearance values and eases each
 * change over time. Each public property stores the new target and starts a blender. The blenders
 * built in Initialize call back into the matching Set* method, which writes the blended value to
 * the shader, and OnUpdate ticks them all each frame. Passing initialize=true to a Set* method
 * also stores the value, giving an instant change. Initialize must run before any setter, since
 * until then the blenders and surface material are null.
 */
using UnityEngine;
using uk.co.lorririo.components.blender;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
	public class PlanetAppearanceController : TexturedBodyApearanceController{
		#region Private Memebers
		/// <summary>
		/// Renderer material 0; every surface shader property is written here.
		/// </summary>
		private Material surfaceMaterial;

		/// <summary>
		/// Renderer material 1 when the renderer has one, otherwise null, which is why each write
		/// to it is guarded.
		/// </summary>
		private Material atmosphereMaterial;

		private Color atmosphereColor = Color.white;

		private Color cloudColor = Color.white;

		private FloatBlender temperatureBlender;

		/// <summary>
		/// Target sea level in 0..1; the shader receives a remapped value from SetSeaLevel.
		/// </summary>
		private float seaLevel;

		private FloatBlender seaLevelBlender;

		private CustomOpaqueGradient gradient;

		private CustomOpaqueGradientBlender gradientBlender;

		private float atmosphereThickness;

		private ColorBlender atmosphereColorBlender;

		private ColorBlender cloudColorBlender;

		private FloatBlender populationBlender;

		private Color lavaColor;

		private Color iceColor;

		/// <summary>
		/// Which heat point slot, 0 or 1, the next crater writes to.
		/// </summary>
		private int craterIndex;

		private float heatPoint1Influence;

		private float heatPoint2Influence;

		private float population;

		private FloatBlender heatPoint2InfluenceBlender;

		private FloatBlender heatPoint1InfluenceBlender;

		private FloatBlender atmosphereThicknessBlender;

		/// <summary>
		/// Seconds accumulated toward the next heat point decay step in OnUpdate.
		/// </summary>
		private float timeSinceTemperatureUpdate;
		#endregion
		#region Constructors
		public PlanetAppearanceController() : base(){
		}
		#endregion
		#region Getters and Setters
		public float Population{
			get{
				return this.population;
			}set{
				// Clamped before blending, so 1.7 becomes 1 and the blender is given a duration
				// argument of 3.
				this.population = Mathf.Clamp01(value);
				this.populationBlender.BlendTo(this.population, 3.0f);
			}
		}
		#region  public void SetPopulation()
		/// <summary>
		/// Writes this.population to _Population; with initialize it first stores the clamped
		/// argument there.
		/// </summary>
		public void SetPopulation(float population, bool initialize = false){
			if(initialize)
				this.population = Mathf.Clamp01(population);
			this.surfaceMaterial.SetFloat("_Population", this.population);
		}
		#endregion

		public float SeaLevel{
			get{
				return this.seaLevel;
			}set{
				this.seaLevel = Mathf.Clamp01(value);
				this.seaLevelBlender.BlendTo(this.seaLevel, 5.0f);
			}
		}

		#region  public void SetSeaLevel()
		public void SetSeaLevel(float seaLevel, bool initialize = false){
			if(initialize)
				this.seaLevel = seaLevel;

			// The shader value is piecewise: below 0.8 the sea level is scaled by 0.25, and from
			// 0.8 up it follows 4s−3. Both pieces give 0.2 at 0.8, and 1 maps to 1. For example
			// 0.5 gives 0.125 and 0.9 gives 0.6.
			float shallowWater = 0.25f * seaLevel;
			float deepWater = 4.0f * seaLevel - 3.0f;
			float setSeaLevel = (seaLevel < 0.8f) ? shallowWater : deepWater;
		
			this.surfaceMaterial.SetFloat("_SeaLevel", Mathf.Clamp01(setSeaLevel));
		
			// The atmosphere is regenerated because its target depends on sea level.
			this.GenerateAtmosphere();
		}
		#endregion

		public CustomOpaqueGradient Gradient{
			get{
				return this.gradient;
			}set{
				this.gradient = value;
				this.gradientBlender.BlendTo(value, 5.0f);
			}
		}

		#region  private void SetGradient(CustomOpaqueGradient gradient)
		/// <summary>
		/// Paints texture 0 as horizontal bands: row y gets the gradient colour at y/height, so on
		/// a 256-row texture row 128 samples 0.5. Apply uploads the pixels before the texture is
		/// bound to _MainTex.
		/// </summary>
		private void SetGradient(CustomOpaqueGradient gradient, bool initialize = false){
			if(initialize)
				this.gradient = gradient;
			for (int y = 0; y < this.texturer.Textures[0].height; y++) {
				Color color = gradient.Evaluate((float)y / this.texturer.Textures[0].height);
				for(int x = 0; x < this.texturer.Textures[0].width; x++) {
					this.texturer.Textures[0].SetPixel(x, y, color);
				}
			}
			this.texturer.Textures[0].Apply();
			this.surfaceMaterial.SetTexture("_MainTex", this.texturer.Textures[0]);
		}
		#endregion

		public float AtmosphereThickness{
			get{
				return this.atmosphereThickness;
			}set{
				this.atmosphereThickness = value;
				if(this.atmosphereMaterial != null){
					// Thickness 0..1 maps onto a shader thickness of 0.05 to 0.1 (0.5 gives
					// 0.075), with a fixed falloff of 8.
					this.atmosphereMaterial.SetFloat ("_AtmosphereThickness", Mathf.Lerp (0.05f, 0.1f, atmosphereThickness));
					this.atmosphereMaterial.SetFloat ("_AtmosphereFalloff", 8.0f);
				}
				// Reassigning AtmosphereColor with the thickness as alpha restarts the colour
				// blend, so opacity follows the thickness.
				this.AtmosphereColor = atmosphereColor.SetA(this.atmosphereThickness);
				this.atmosphereThicknessBlender.BlendTo(this.atmosphereThickness, 3.0f);
			}
		}

		#region  public void SetAtmosphereThickness()
		/// <summary>
		/// This is the thickness blender's callback. It also pushes the colour blender's current
		/// colour, with alpha equal to the thickness, so the atmosphere fades along with it.
		/// </summary>
		public void SetAtmosphereThickness(float value, bool initialize = false){
			this.atmosphereThickness = value;
			if(this.atmosphereMaterial != null){
				this.atmosphereMaterial.SetFloat ("_AtmosphereThickness", Mathf.Lerp (0.05f, 0.1f, atmosphereThickness));
				this.atmosphereMaterial.SetFloat ("_AtmosphereFalloff", 8.0f);
			}
			this.SetAtmosphereColor(this.atmosphereColorBlender.Current.SetA(this.atmosphereThickness), initialize);
		}
		#endregion

		public Color AtmosphereColor{
			get{
				return this.atmosphereColor;
			}set{
				// The stored colour takes its alpha from the thickness, while the blend targets
				// the caller's colour as given; SetAtmosphereColor replaces the alpha again when
				// it writes to the shader.
				this.atmosphereColor = value.SetA(this.atmosphereThickness);
				this.atmosphereColorBlender.BlendTo(value, 5.0f);
			}
		}

		#region  private void SetAtmosphereColor(Color color)
		private void SetAtmosphereColor(Color color, bool initialize = false){
			if(initialize)
				atmosphereColor = color;
			if(this.atmosphereMaterial != null)
				this.atmosphereMaterial .SetColor ("_AtmosphereColor", color.SetA(this.atmosphereThickness));
		}
		#endregion

		public Color CloudColor{
			get{
				return this.cloudColor;
			}set{
				this.cloudColor = value;
				this.cloudColorBlender.BlendTo(value, 5.0f);
			}
		}

		#region  private void SetCloudColor(Color color)
		private void SetCloudColor(Color color, bool initialize = false){
			if(initialize)
				cloudColor = color;
			this.surfaceMaterial.SetColor ("_CloudColor", color);
			// Cloud density is the colour's alpha, since Lerp(0, 1, a) equals a clamped to 0..1.
			this.surfaceMaterial.SetFloat ("_CloudDensity", Mathf.Lerp (0.0f, 1.0f, color.a));
		}
		#endregion

		/// <summary>
		/// Lava and ice colours skip blending and go straight to the shader.
		/// </summary>
		public Color LavaColor{
			get{
				return this.lavaColor;
			}set{
				this.lavaColor = value;
				this.surfaceMaterial .SetColor ("_LavaColor", this.lavaColor);
			}
		}

		public Color IceColor{
			get{
				return this.iceColor;
			}set{
				this.iceColor = value;
				this.surfaceMaterial .SetColor ("_IceColor", this.iceColor);
			}
		}

		public override float Temperature{
			get{ 
				return base.temperature;
			}set{ 
				base.temperature = value;
				// The target is stored in the base temperature field, and the shader is eased
				// toward it by the temperature blender.
				this.temperatureBlender.BlendTo(value, 2.5f);
			}
		}

		#region  public override void SetTemperature()
		/// <summary>
		/// This is the temperature blender's callback; initialize snaps the blender and the field
		/// first. Both materials get the same value, then the atmosphere is regenerated because it
		/// depends on temperature.
		/// </summary>
		public override void SetTemperature (float temperature, bool initialize = false){
			if(initialize){
				this.temperatureBlender.Initialize(temperature);
				this.temperature = temperature;
			}
			this.surfaceMaterial.SetFloat ("_Temperature", temperature);
			if(this.atmosphereMaterial != null)
				this.atmosphereMaterial.SetFloat ("_Temperature", temperature);
			this.GenerateAtmosphere();
		}
		#endregion

		#region  private void GenerateAtmosphere()
		/// <summary>
		/// Chooses where atmosphere thickness is heading, and runs on every temperature and sea
		/// level callback. Below 0.72 temperature with sea level under 0.1, the running blend
		/// stops. Otherwise, if no blend is running, it targets the thickness the constants give
		/// for the body's seed; the isBlending test keeps a running blend from restarting each
		/// frame. Above 0.72, a blend to zero replaces any target.
		/// </summary>
		private void GenerateAtmosphere(){
			// If the planet is cool and has a lot of land mass, stop the atmosphere thickness blending
			if(temperature < 0.72f && seaLevel < 0.1f){
				this.atmosphereThicknessBlender.Stop();
			}else if(!this.atmosphereThicknessBlender.isBlending){
				// Otherwise blend the atmosphere thickness towards the target level of the constants
				float thickness = Bootstrap.GetInstance().Resources.Constants.GetFinalAtmosphereThickness(this.body.Seed);
				this.atmosphereThicknessBlender.BlendTo(thickness, 5.0f);
			}
			
			// If the planet is too hot, set the atmosphere to thin
			if(temperature > 0.72f)
				this.atmosphereThicknessBlender.BlendTo(0.0f, 5.0f);
		}
		#endregion

		/// <summary>
		/// Four colours build a 9-key gradient: a darkened first colour at the bottom, bands around
		/// the second colour, the third at 0.81, and white near the top. The fourth colour becomes
		/// the atmosphere colour. Any other length uses just the first two colours as a two-key
		/// gradient with a transparent white atmosphere.
		/// </summary>
		public ColorArray ColorArray{
			set{
				if(value.Colors.Length == 4){
					Color c1 = value.Colors[0];
					Color c2 = value.Colors[1];
					Color c3 = value.Colors[2];
					Color c4 = LorriRioUtils.Color.Brighten(c2, 0.5f);
					this.Gradient = new CustomOpaqueGradient(new GradientColorKey[9]{
						new GradientColorKey(LorriRioUtils.Color.Darken(c1, 0.15f), 0.0f), 
						new GradientColorKey(c1, 0.18f), 
						new GradientColorKey(c4, 0.2f), 
						new GradientColorKey(c2, 0.22f), 
						new GradientColorKey(LorriRioUtils.Color.Darken(c2, 0.5f), 0.35f), 
						new GradientColorKey(LorriRioUtils.Color.Darken(c2, 0.2f), 0.5f), 
						new GradientColorKey(c3, 0.81f), 
						new GradientColorKey(Color.white, 0.9f), 
						new GradientColorKey(Color.white * 0.8f, 0.975f)
					});
					this.AtmosphereColor = value.Colors[3];
				}else{
					Color c1 = value.Colors[0];
					Color c2 = value.Colors[1];
					this.Gradient = new CustomOpaqueGradient(new GradientColorKey[2]{new GradientColorKey(c1, 0.0f), new GradientColorKey(c2, 1.0f)});
					this.AtmosphereColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				}
			}
		}

		#region  public void SetColorArray()
		/// <summary>
		/// Same layout as the ColorArray setter, but applied at once through the Set* methods with
		/// initialize, bypassing the blenders.
		/// </summary>
		public void SetColorArray(ColorArray colors){
			if(colors.Colors.Length == 4){
				Color c1 = colors.Colors[0];
				Color c2 = colors.Colors[1];
				Color c3 = colors.Colors[2];
				Color c4 = LorriRioUtils.Color.Brighten(c2, 0.5f);
				this.SetGradient(new CustomOpaqueGradient(new GradientColorKey[9]{
					new GradientColorKey(LorriRioUtils.Color.Darken(c1, 0.15f), 0.0f), 
					new GradientColorKey(c1, 0.18f), 
					new GradientColorKey(c4, 0.2f), 
					new GradientColorKey(c2, 0.22f), 
					new GradientColorKey(LorriRioUtils.Color.Darken(c2, 0.5f), 0.35f), 
					new GradientColorKey(LorriRioUtils.Color.Darken(c2, 0.2f), 0.5f), 
					new GradientColorKey(c3, 0.81f), 
					new GradientColorKey(Color.white, 0.9f), 
					new GradientColorKey(Color.white * 0.8f, 0.975f)
				}), true);
				this.SetAtmosphereColor(colors.Colors[3], true);
			}else{
				Color c1 = colors.Colors[0];
				Color c2 = colors.Colors[1];
				this.SetGradient(new CustomOpaqueGradient(new GradientColorKey[2]{new GradientColorKey(c1, 0.0f), new GradientColorKey(c2, 1.0f)}), true);
				this.SetAtmosphereColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), true);
			}
		}
		#endregion

		/// <summary>
		/// Heat point influences blend with a duration argument of 1 and are decayed periodically
		/// by OnUpdate.
		/// </summary>
		public float HeatPoint1Influence{
			get{
				return this.heatPoint1Influence;
			}set{
				this.heatPoint1Influence = value;
				this.heatPoint1InfluenceBlender.BlendTo(value, 1.0f);
			}
		}

		#region  private void SetHeatPoint1Influence
		private void SetHeatPoint1Influence(float influence, bool initialize = false){
			if(initialize)
				this.heatPoint1Influence = influence;
			this.surfaceMaterial.SetFloat("_HP1Influence", influence);
		}
		#endregion

		public float HeatPoint2Influence{
			get{
				return this.heatPoint2Influence;
			}set{
				this.heatPoint2Influence = value;
				this.heatPoint2InfluenceBlender.BlendTo(value, 1.0f);
			}
		}

		#region  private void SetHeatPoint2Influence
		private void SetHeatPoint2Influence(float influence, bool initialize = false){
			if(initialize)
				this.heatPoint2Influence = influence;
			this.surfaceMaterial.SetFloat("_HP2Influence", influence);
		}
		#endregion
		#endregion
		#region Override Methods
		/// <summary>
		/// Caches the materials, turns off ice caps on moons, and binds each blender to its Set*
		/// callback, which then runs without initialize on every blended frame.
		/// </summary>
		public override void Initialize(SimpleBody body, BodyTexturer texturer, int seed){
			base .Initialize(body, texturer, seed);
			this.surfaceMaterial = this.renderer.materials[0];
			if(this.renderer.materials.Length > 1)
				this.atmosphereMaterial = this.renderer.materials[1];
			if(body.Type == SimpleBody.BodyType.Moon)
				this.surfaceMaterial.SetFloat("_IceCaps", 0.0f);
		
			this.temperatureBlender = new FloatBlender((value) => {
				this.SetTemperature(value);
			});
		
			this.seaLevelBlender = new FloatBlender((value) => {
				this.SetSeaLevel(value);
			});
		
			this.atmosphereColorBlender = new ColorBlender((value) => {
				this.SetAtmosphereColor(value);
			});
		
			this.cloudColorBlender = new ColorBlender((value) => {
				this.SetCloudColor(value);
			});
		
			this.gradientBlender = new CustomOpaqueGradientBlender((value) => {
				this.SetGradient(value);
			});
		
			this.heatPoint1InfluenceBlender = new FloatBlender((value) => {
				this.SetHeatPoint1Influence(value);
			});
		
			this.heatPoint2InfluenceBlender = new FloatBlender((value) => {
				this.SetHeatPoint2Influence(value);
			});
		
			this.atmosphereThicknessBlender = new FloatBlender((value) => {
				this.SetAtmosphereThickness(value);
			});
		
			this.populationBlender = new FloatBlender((value) => {
				this.SetPopulation(value);
			});
		}
		#endregion
		#region  public void Blend()
		/// <summary>
		/// Moves the large planet's appearance toward the small one's by ratio: 0 keeps the large
		/// body's look and 1 copies the small one's. When both colour arrays have the same length
		/// and differ, the colours are lerped pairwise. When the lengths differ, the large body's
		/// first and last colours are kept and its middle two are lerped toward the small body's
		/// two. Either way, the new array becomes the body's Color, is appended to its Colors
		/// history and is passed to the ColorArray setter so it eases in.
		/// </summary>
		public void Blend(PlanetBody largeBody, PlanetBody smallBody, float ratio){
			PlanetAppearanceController largeApp = (PlanetAppearanceController)largeBody.AppearanceController;
			PlanetAppearanceController smallApp = (PlanetAppearanceController)smallBody.AppearanceController;
			if(largeBody.Color.Colors.Length == smallBody.Color.Colors.Length && !largeBody.Color.Equals(smallBody.Color)){
				ColorArray blendedColors = new ColorArray();
				if(largeBody.Color.Colors.Length == 4){
					blendedColors.Colors = new Color[4]{
						Color.Lerp(largeBody.Color.Colors[0], smallBody.Color.Colors[0], ratio),
						Color.Lerp(largeBody.Color.Colors[1], smallBody.Color.Colors[1], ratio),
						Color.Lerp(largeBody.Color.Colors[2], smallBody.Color.Colors[2], ratio),
						Color.Lerp(largeBody.Color.Colors[3], smallBody.Color.Colors[3], ratio)
					};
				}
				if(largeBody.Color.Colors.Length == 2){
					blendedColors.Colors = new Color[2]{
						Color.Lerp(largeBody.Color.Colors[0], smallBody.Color.Colors[0], ratio),
						Color.Lerp(largeBody.Color.Colors[1], smallBody.Color.Colors[1], ratio)
					};
				}
				// Set the large body to the new colors
				largeBody.Color = blendedColors;

				// Apply the change to the colors
				ColorArray[] colors = new ColorArray[largeBody.Colors.Length + 1];
				for(int i = 0; i < largeBody.Colors.Length; i++)
					colors[i] = largeBody.Colors[i];
				colors[largeBody.Colors.Length] = blendedColors;
			
				largeBody.Colors = colors;
				// Apply the change to the PC
				largeApp.ColorArray = blendedColors;
			}
		
			if(largeBody.Color.Colors.Length != smallBody.Color.Colors.Length){
				ColorArray blendedColors = new ColorArray();
				blendedColors.Colors = new Color[4]{
					largeBody.Color.Colors[0],
					Color.Lerp(largeBody.Color.Colors[1], smallBody.Color.Colors[0], ratio),
					Color.Lerp(largeBody.Color.Colors[2], smallBody.Color.Colors[1], ratio),
					largeBody.Color.Colors[3]
				};
				// Set the large body to the new colors
				largeBody.Color = blendedColors;
			
				// Apply the change to the colors
				ColorArray[] colors = new ColorArray[largeBody.Colors.Length + 1];
				for(int i = 0; i < largeBody.Colors.Length; i++)
					colors[i] = largeBody.Colors[i];
				colors[largeBody.Colors.Length] = blendedColors;
			
				largeBody.Colors = colors;
				// Apply the change to the PC
				largeApp.ColorArray = blendedColors;
			}
		
			// Set the new ice and lava color
			largeApp.IceColor = Color.Lerp(largeApp.IceColor, smallApp.IceColor, ratio);
			largeApp.LavaColor = Color.Lerp(largeApp.LavaColor, smallApp.LavaColor, ratio);
		
			// Set the new cloud color
			largeApp.CloudColor = Color.Lerp(largeApp.CloudColor, smallApp.CloudColor, ratio);
		
			// Set the new atmosphere thickness
			largeApp.AtmosphereThickness = Mathf.Lerp(largeApp.AtmosphereThickness, smallApp.AtmosphereThickness, ratio);
		
			// Set the new sea level
			largeApp.SeaLevel = Mathf.Lerp(largeApp.SeaLevel, smallApp.SeaLevel, ratio);
			// Set the new temperature
			largeApp.Temperature = Mathf.Lerp(largeApp.Temperature, smallApp.Temperature, ratio);
		}
		#endregion
		#region  public void CreateCrater()
		/// <summary>
		/// Records an impact as a heat point, but only when applyTemperature is set and temperature
		/// is enabled in the settings. The world position is made relative to the planet, unrotated
		/// into its local frame and normalised to a direction. The size is clamped to 0.1..1 and
		/// stored as w, and the slot's influence snaps to 1.
		/// </summary>
		public void CreateCrater(Vector3 pos, float size, bool applyTemperature){
			if(!applyTemperature || !Bootstrap.GetInstance().Settings.TemperatureEnabled)
				return;
			pos -= this.transform.position;
			Vector3 transformed = Quaternion.Inverse(transform.rotation) * pos;
			pos = transformed.normalized;
			Vector4 vector = new Vector4(pos.x, pos.y, pos.z, Mathf.Clamp(size, 0.1f, 1.0f));
		
			if(craterIndex == 0){
				this.surfaceMaterial.SetVector("_HeatPoint1", vector);
				this.heatPoint1InfluenceBlender.Initialize(1.0f);
				this.heatPoint1Influence = 1.0f;
			}else if(craterIndex == 1){
				this.surfaceMaterial.SetVector("_HeatPoint2", vector);
				this.heatPoint2InfluenceBlender.Initialize(1.0f);
				this.heatPoint2Influence = 1.0f;
			}
		
			// Slots alternate, 0 then 1 then back to 0, so a third crater overwrites the first
			// one's heat point.
			craterIndex++;
			int max = 2;
			if(craterIndex > (max - 1))
				craterIndex -= max;
		}
		#endregion
		#region  public void RemoveCraters()
		/// <summary>
		/// Zeroes both heat point vectors and influences directly in the shader.
		/// </summary>
		public void RemoveCraters(){
			this.surfaceMaterial.SetVector("_HeatPoint1", Vector4.zero);
			this.surfaceMaterial.SetFloat("_HP1Influence", 0.0f);
		
			this.surfaceMaterial.SetVector("_HeatPoint2", Vector4.zero);
			this.surfaceMaterial.SetFloat("_HP2Influence", 0.0f);
		}
		#endregion
		#region  public override void OnUpdate ()
		/// <summary>
		/// Every TimeBetweenTemperatureUpdates seconds, both heat influences drop by 10% (1, then
		/// 0.9, then 0.81) through their properties, which start short blends. Every blender is
		/// then advanced once.
		/// </summary>
		public override void OnUpdate (){
			PhysicsController physics = Bootstrap.GetInstance().Game.Physics;
			if(this.timeSinceTemperatureUpdate >= physics.TimeBetweenTemperatureUpdates){
				this.HeatPoint1Influence *= 0.9f;
				this.HeatPoint2Influence *= 0.9f;
				this.timeSinceTemperatureUpdate = 0.0f;
			}
			this.timeSinceTemperatureUpdate += Time.deltaTime;
		
			this.cloudColorBlender.Update();
			this.gradientBlender.Update();
			this.seaLevelBlender.Update();
			this.temperatureBlender.Update();
			this.heatPoint1InfluenceBlender.Update();
			this.heatPoint2InfluenceBlender.Update();
			this.atmosphereThicknessBlender.Update();
			this.populationBlender.Update();
			this.atmosphereColorBlender.Update();
		}
		#endregion
		#region  public override void OnLaunch()
		public override void OnLaunch(){
			base.OnLaunch();
		
			// Snaps these blenders to the current targets so the launched planet starts on its
			// stored values; the heat point blenders are not reset here.
			this.atmosphereThicknessBlender.Initialize(this.AtmosphereThickness);
			this.atmosphereColorBlender.Initialize(this.AtmosphereColor);
			this.cloudColorBlender.Initialize(this.CloudColor);
			this.gradientBlender.Initialize(this.Gradient);
			this.seaLevelBlender.Initialize(this.SeaLevel);
			this.temperatureBlender.Initialize(this.Temperature);
			
			this.populationBlender.Initialize(this.Population);
		}
		#endregion
	}
}
