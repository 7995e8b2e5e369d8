using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.blender {
	/// <summary>
	/// Blends floats with Mathf.Lerp. Blender keeps progress between 0 and 1, so results stay
	/// between the two ends.
	/// </summary>
	public class FloatBlender : Blender<float> {
		public FloatBlender(UnityAction<float> onUpdate) : base(onUpdate) {
			// We need to do nothing here
		}

		override protected float BlendFromTo(float from, float to, float time) {
			return Mathf.Lerp(from, to, time);
		}
	}
}
