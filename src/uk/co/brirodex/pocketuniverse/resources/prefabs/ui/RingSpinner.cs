/*
 * Finite option spinner over ColorArray values that previews a two-color ring on an image
 * material, or falls back to a text element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class RingSpinner : FiniteOptionSpinner<ColorArray>
	{
		public Image ValueImage;
		public Text ValueText;
				
		public override void Init ()
		{
			base.Init();
			// Applies the preview once so the display matches the starting value.
			this.OnValueChange(this.Value);			
		}

		protected override void OnValueChange (ColorArray value)
		{
			// Only a value with exactly two colors is drawn; a null value or any other color count
			// shows the text instead.
			bool showText = value == null || value.Colors.Length != 2;

			if (!showText)
			{
				this.ValueImage.material.SetColor("_Color", value.Colors[0]);
				this.ValueImage.material.SetColor("_AltColor", value.Colors[1]);
			}

			this.ValueImage.gameObject.SetActive(!showText);
			this.ValueText.gameObject.SetActive(showText);
		}
	}
}
