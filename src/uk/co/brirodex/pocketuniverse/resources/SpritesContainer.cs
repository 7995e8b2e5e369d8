/*
 * Holds Inspector-assigned sprites: single achievement, unlock, body-type and mass icons, plus
 * arrays of achievement, universe and daily reward sprites.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources
{
	public class SpritesContainer : MonoBehaviour
	{										
		public Sprite AchievementSprite;
		public Sprite UnlockSprite;

		public Sprite MeteorIcon;
		public Sprite MoonIcon;
		public Sprite PlanetIcon;
		public Sprite GasGiantIcon;
		public Sprite StarIcon;
		public Sprite MassIcon;

		public Sprite[] AchievementSprites;			
		public Sprite[] UniverseSprites;
		public Sprite[] DailyRewardSprites;
	}
}
