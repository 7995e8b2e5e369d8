using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.blender {
	/// <summary>
	/// Blends colours channel by channel with Color.Lerp, which clamps progress to the range 0 to
	/// 1.
	/// </summary>
	public class ColorBlender : Blender<Color> {
		public ColorBlender(UnityAction<Color> onUpdate) : base(onUpdate) {
			// We need to do nothing here
		}

		override protected Color BlendFromTo(Color from, Color to, float time) {
			return Color.Lerp(from, to, time);
		}
	}
}
