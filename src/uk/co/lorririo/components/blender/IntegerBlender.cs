using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.blender {
	/// <summary>
	/// Interpolates as a float, then rounds to the nearest integer; for example, blending 0 to 10
	/// at progress 0.33 gives 3.3, which becomes 3.
	/// </summary>
	public class IntegerBlender : Blender<int> {
		public IntegerBlender(UnityAction<int> onUpdate) : base(onUpdate) {
			// We need to do nothing here
		}

		override protected int BlendFromTo(int from, int to, float time) {
			return Mathf.RoundToInt(Mathf.Lerp(from, to, time));
		}
	}
}
