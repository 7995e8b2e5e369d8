/*
 * One row in the achievements list. Incomplete achievements show a masked title, a fader and a
 * disabled button; completed ones fill the details view and push it when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using uk.co.lorririo.components.achievements;
using Image = UnityEngine.UI.Image;


namespace uk.co.brirodex.pocketuniverse.panels.view {
	public class AchievementListItemView : MonoBehaviour {
		public GameObject Fader;
		public GameObject CheckMark;
		public Text Title;
		public Image Icon;
		public Button Button;
		public Achievement Achievement;

		private bool isEnabled;
		/// <summary>
		/// Setting this keeps the fader, check mark and button in step: for example false shows the
		/// fader, hides the check mark and blocks clicks.
		/// </summary>
		public bool IsEnabled {
			get{
				return isEnabled;
			}

			set{
				isEnabled = value;

				Fader.SetActive(!isEnabled);
				CheckMark.SetActive(isEnabled);
				Button.interactable = isEnabled;
			}
		}

		void Awake() {
			Button.onClick.AddListener(OnButtonClick);
		}

		public void Initialize(Achievement achievement) {
			Achievement = achievement;
			Title.text = (!achievement.IsComplete) ? "??????????": achievement.Name;
			Icon.sprite = achievement.Sprite;
			IsEnabled = achievement.IsComplete;
		}

		void OnButtonClick() {
			// The details view is filled before Forward, so its content is already in place when
			// it appears.
			Bootstrap.GetInstance().Panels.AchievementsDetailsView.Initialize(Achievement);
			Bootstrap.GetInstance().Panels.ScreenManager
				.Forward(Bootstrap.GetInstance().Panels.AchievementsDetailsView.gameObject);
		}
	}
}
