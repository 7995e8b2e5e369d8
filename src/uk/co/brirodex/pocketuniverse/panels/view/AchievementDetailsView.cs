/*
 * Shows one achievement's name, description and icon. A caller fills it with Initialize before
 * pushing it, and its back button pops the screen manager.
 */
using UnityEngine;
using UnityEngine.UI;
using uk.co.lorririo.components.achievements;
using Image = UnityEngine.UI.Image;


namespace uk.co.brirodex.pocketuniverse.panels.view {
	public class AchievementDetailsView : MonoBehaviour  {
		public Image Icon;
		public Text TitleText;
		public Text DetailsText;
		public Button BackButton;

		void Awake() {
			BackButton.onClick.AddListener(()=>{
				Bootstrap.GetInstance().Panels.ScreenManager.Back();
			});
		}

		public void Initialize(Achievement achievement) {
			TitleText.text = achievement.Name;
			DetailsText.text = achievement.Description;
			Icon.sprite = achievement.Sprite;
		}
	}
}
