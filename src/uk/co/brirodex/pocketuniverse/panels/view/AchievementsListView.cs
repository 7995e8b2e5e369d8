/*
 * Rebuilds the achievements screen from a list, creating one row prefab per achievement under the
 * scroll content. Its back button goes through the state machine, not the screen manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uk.co.lorririo.components.achievements;
using uk.co.brirodex.pocketuniverse.resources;


namespace uk.co.brirodex.pocketuniverse.panels.view {

	public class AchievementsListView : MonoBehaviour {
		public ScrollRect ScrollRect;
		public Button BackButton;

		void Awake() {
			BackButton.onClick.AddListener(()=>{
				Bootstrap.GetInstance().StateMachine.TransitionBack();
			});
		}

		public void PopulateUI(List<Achievement> achievements) {

			Bootstrap instance = Bootstrap.GetInstance();
			ResourcesContainer res = instance.Resources;

			// Existing rows are removed first so repeated calls do not stack duplicates; an empty
			// list leaves the content empty.
			ScrollRect.content.DestroyAllChildren();

			foreach(Achievement achievement in achievements) {
				GameObject view = Instantiate(res.Prefabs.UIPrefabs.AchievementListItem);
				// Passing false keeps the prefab's local layout values instead of preserving its
				// world position under the new parent.
				view.transform.SetParent(ScrollRect.content, false);

				AchievementListItemView achievementListItemView = view.GetComponent<AchievementListItemView>();
				achievementListItemView.Initialize(achievement);

			}
		}
	}
}
