/*
 * Colours and lights a star. A colour change is eased by a colour blender whose callback recolours
 * the star's materials, billboard, particle systems and prominence. A light intensity in 0..1 is
 * eased too and stored as the light's range. Initialize builds both blenders and keeps the
 * goldilocks zone visualizer, and OnUpdate ticks them every frame and refreshes the prominence
 * material. Blend pulls a large star's colour and intensity toward a smaller star's.
 */
using UnityEngine;
using uk.co.lorririo.components.blender;
using uk.co.brirodex.pocketuniverse.resources.prefabs;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
	public class StarAppearanceController : AppearanceController{
		#region Public Members
		public MeshRenderer MeshRenderer;

		public ParticleSystem LargeSolarFlares;

		public ParticleSystem SmallSolarFlares1;

		public ParticleSystem SmallSolarFlares2;

		public ParticleSystem GlowEffect;

		public MeshRenderer BilboardMeshRenderer;

		public SgtProminence Prominence;
		
		public Light Light;

		public ParticleSystem DestructionParticles;
		
		public ParticleSystem RocheParticles;
		#endregion
		#region Private Members
		private FloatBlender lightIntensityBlender;
		
		private ColorBlender lightColorBlender;
		
		private GoldilocksZoneVisualizer goldilocks;
		
		private Color color = new Color();
		
		/// <summary>
		/// Previous colour, saved on each change; SetColor uses it to decide whether to resimulate
		/// the glow.
		/// </summary>
		private Color oldColor = new Color();
		
		private float lightIntensity = -1f;
		#endregion
		#region Constructors
		public StarAppearanceController() : base(){
		}
		#endregion
		#region Getters and Setters
		#region  public GoldilocksZoneVisualizer GoldilocksZoneVisualizer { get; }
		public GoldilocksZoneVisualizer GoldilocksZoneVisualizer{ 
			get{
				return this.goldilocks;
			}
		}
		#endregion
		#region  public Color Color { get; set; }
		public Color Color{
			get{ 
				return this.color; 
			}set{ 
				// Saving the old colour before the swap lets SetColor detect the first colour ever
				// set.
				this.oldColor = this.color;
				this.color = value;
				this.lightColorBlender.BlendTo(value, 2.5f);
			}
		}
		#endregion
		#region  SetColor()
		/// <summary>
		/// MeshRenderer needs at least two materials: material 0 gets the colour and material 1 a
		/// half-darkened glow. The flare and prominence colours are brightened by fixed amounts,
		/// and the billboard colour is 60% of the way to white.
		/// </summary>
		public void SetColor(Color value, bool initialize = false){
			if(initialize){
				this.oldColor = this.color;
				this.color = value;
			}
			this.MeshRenderer.materials[0].SetColor("_Color", value);
			this.MeshRenderer.materials[1].SetColor("_GlowColor", LorriRioUtils.Color.Darken(value, 0.5f));

			this.BilboardMeshRenderer.material.SetColor("_Color", Color.Lerp(value, Color.white, 0.6f)); 
			
			this.GlowEffect.startColor = LorriRioUtils.Color.Darken(value, 0.1f);
			this.LargeSolarFlares.startColor = LorriRioUtils.Color.Brighten(value, 0.5f);
			this.SmallSolarFlares1.startColor = LorriRioUtils.Color.Brighten(value, 0.8f);
			this.SmallSolarFlares2.startColor = LorriRioUtils.Color.Brighten(value, 0.4f);
			
			this.Prominence.Color = LorriRioUtils.Color.Brighten(value, 0.4f);
			this.Prominence.ClipNear = true;
			this.Prominence.FadeEdge = true;
			this.Prominence.UpdateMaterial();

			// Resimulates the glow only while the previous colour still equals the default Color
			// value, as on the first colour set.
			if(this.oldColor == new Color())
				this.GlowEffect.Resimulate();
		}
		#endregion

		public float LightIntensity{
			get{
				// Intensity is not stored separately; it is read back from Light.range, with 1000
				// mapping to 0 and 100000 to 1, so a range of 50500 reads as 0.5.
				return Mathf.InverseLerp(1000, 100000, this.Light.range);
			}set{
				this.lightIntensityBlender.BlendTo(value, 5.0f);
			}
		}
		
		#region  SetLightIntensity()
		/// <summary>
		/// Inverse of the getter; the initialize flag has no effect here.
		/// </summary>
		private void SetLightIntensity(float value, bool initialize = false){
			this.Light.range = Mathf.Lerp(1000, 100000, value);
		}
		#endregion
		#endregion
		#region Overidden Methods
		/// <summary>
		/// Runs the base Initialize with no texturer, then binds each blender to its setter; the
		/// Color and LightIntensity setters need this to have run.
		/// </summary>
		public void Initialize(SimpleBody body, int seed, GoldilocksZoneVisualizer goldilocks){
			base.Initialize(body, seed);
			this.goldilocks = goldilocks;
			this.lightIntensityBlender = new FloatBlender((value) => {
				this.SetLightIntensity(value);
			});
			this.lightColorBlender = new ColorBlender((value) => {
				this.SetColor(value);
			});
		}

		#region  public void Blend()
		/// <summary>
		/// Acts only when the colours differ. The first colours are lerped by ratio, appended to
		/// the star's Colors history, eased in through Color and applied to the body. Light
		/// intensity moves by the same ratio, so 0.2 and 0.6 at ratio 0.5 give 0.4.
		/// </summary>
		public void Blend(StarBody largeBody, StarBody smallBody, float ratio){
			StarAppearanceController largeApp = (StarAppearanceController)largeBody.AppearanceController;
			StarAppearanceController smallApp = (StarAppearanceController)smallBody.AppearanceController;
			if(!largeBody.Color.Equals(smallBody.Color)){
				ColorArray blendedColors = new ColorArray();
				blendedColors.Colors = new Color[1]{
					Color.Lerp(largeBody.Color.Colors[0], smallBody.Color.Colors[0], ratio)
				};
				// Apply the change to the colors
				ColorArray[] colors = new ColorArray[largeBody.Colors.Length + 1];
				for(int i = 0; i < largeBody.Colors.Length; i++)
					colors[i] = largeBody.Colors[i];
				colors[largeBody.Colors.Length] = blendedColors;
			
				largeBody.Colors = colors;
				// Apply the change to the AC
				largeApp.Color = blendedColors.Colors[0];
				largeBody.SetColor(blendedColors);
				largeApp.LightIntensity = Mathf.Lerp(largeApp.LightIntensity, smallApp.LightIntensity, ratio);
				largeBody.InitializeColors();
			}
		}
		#endregion
		#region  public override void OnUpdate ()
		public override void OnUpdate (){
			// The prominence material is refreshed every frame, not only when the colour changes.
			this.Prominence.UpdateMaterial();
			this.lightColorBlender.Update();
			this.lightIntensityBlender.Update();
		}
		#endregion
		#region  public void OnLaunch()
		public override void OnLaunch(){
			base.OnLaunch();
			// Only the colour blender is snapped to the current colour; the light intensity
			// blender is left as it is.
			this.lightColorBlender.Initialize(this.Color);
		}
		#endregion
		#endregion
	}
}
