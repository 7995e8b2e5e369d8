using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.blender {
	/// <summary>
	/// Blends gradients by calling Blend on the starting gradient, passing the target gradient and
	/// the progress from 0 to 1.
	/// </summary>
	public class CustomOpaqueGradientBlender : Blender<CustomOpaqueGradient> {

		public CustomOpaqueGradientBlender(UnityAction<CustomOpaqueGradient> onUpdate) : base(onUpdate) {
			// We need to do nothing here
		}

		override protected CustomOpaqueGradient BlendFromTo(CustomOpaqueGradient from, CustomOpaqueGradient to, float time) {
			return from.Blend(to, time);
		}
	}
}
