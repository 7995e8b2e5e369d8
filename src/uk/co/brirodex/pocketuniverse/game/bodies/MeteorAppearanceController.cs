/*
 * Drives a meteor's surface temperature in its shader. The Temperature setter starts a blend with
 * a duration of 2.5, OnUpdate advances it each frame, and each step passes its value to
 * SetTemperature.
 */
using UnityEngine;
using uk.co.lorririo.components.blender;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
	public class MeteorAppearanceController : AppearanceController
	{
		public ParticleSystem Particles;
		private FloatBlender temperatureBlender;
		private Material surfaceMaterial;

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
		/// With initialize, resets the blender and the stored target before writing; otherwise only
		/// the shader value changes.
		/// </summary>
		public override void SetTemperature(float temperature, bool initialize = false)
		{
			if(initialize)
			{
				temperatureBlender.Initialize(temperature);
				this.temperature = temperature;
			}
			this.surfaceMaterial.SetFloat("_Temperature", temperature);
		}

		/// <summary>
		/// Uses material slot 0 of the first MeshRenderer found on this object or its children.
		/// </summary>
		public override void Initialize(SimpleBody body, int seed)
		{
			base.Initialize(body, seed);
			MeshRenderer renderer = GetComponentInChildren<MeshRenderer>();
			this.surfaceMaterial = renderer.materials[0];
			temperatureBlender = new FloatBlender(delegate(float value) {
				this.SetTemperature(value);
			});
		}

		public override void OnUpdate()
		{
			this.temperatureBlender.Update();
		}
	}
}
