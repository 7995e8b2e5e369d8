/*
 * Holds UI prefab references and, on Awake, swaps eleven of them for live clones parented under
 * this object. After Awake those eleven fields point at scene instances, not prefab assets. The
 * saved game view, body selection option, notification, achievement, journal entry, achievement
 * list item and example saved game view fields keep their assigned references.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs
{
	public class UIPrefabsContainer : MonoBehaviour
	{
		public GameObject SavedGameView;
		public GameObject BodySelectionOption;

		public GameObject IntegerSpinnerContainer;
		public GameObject StringSpinnerContainer;
		public GameObject ColorSpinnerContainer;
		public GameObject MultiColorSpinnerContainer;
		public GameObject MassSliderContainer;
		public GameObject PositionLockedSwitchContainer;
		public GameObject RepulsiveGravitySwitchContainer;
		public GameObject SpinSpeedSliderContainer;
		public GameObject ShowHabitableZoneContainer;
		public GameObject RingSpinnerContainer;
		public GameObject DescriptionContainer;

		public GameObject Notification;
		public GameObject Achievement;
		public GameObject JournalEntry;
		public GameObject AchievementListItem;
		public GameObject ExampleSavedGameView;

		/// <summary>
		/// Each field is overwritten with its clone, so the prefab reference is no longer reachable
		/// through it afterwards. All eleven fields must be assigned in the Inspector, because
		/// Instantiate fails on a missing reference.
		/// </summary>
		private void Awake ()
		{
			// Every clone is created first, at the scene root, and only then reparented in the
			// block below.
			this.IntegerSpinnerContainer = Instantiate(this.IntegerSpinnerContainer);
			this.StringSpinnerContainer = Instantiate(this.StringSpinnerContainer);
			this.ColorSpinnerContainer = Instantiate(this.ColorSpinnerContainer);
			this.MultiColorSpinnerContainer = Instantiate(this.MultiColorSpinnerContainer);			
			this.MassSliderContainer = Instantiate(this.MassSliderContainer);
			this.PositionLockedSwitchContainer = Instantiate(this.PositionLockedSwitchContainer);
			this.SpinSpeedSliderContainer = Instantiate(this.SpinSpeedSliderContainer);
			this.ShowHabitableZoneContainer = Instantiate(this.ShowHabitableZoneContainer);
			this.RingSpinnerContainer = Instantiate(this.RingSpinnerContainer);
			this.DescriptionContainer = Instantiate(this.DescriptionContainer);
			this.RepulsiveGravitySwitchContainer = Instantiate(this.RepulsiveGravitySwitchContainer);

			// With worldPositionStays set to false, each clone keeps its prefab-local position,
			// rotation and scale under this transform. This matters for RectTransform layouts.
			this.IntegerSpinnerContainer.transform.SetParent(this.transform, false);
			this.StringSpinnerContainer.transform.SetParent(this.transform, false);
			this.ColorSpinnerContainer.transform.SetParent(this.transform, false);
			this.MultiColorSpinnerContainer.transform.SetParent(this.transform, false);
			this.MassSliderContainer.transform.SetParent(this.transform, false);
			this.PositionLockedSwitchContainer.transform.SetParent(this.transform, false);
			this.SpinSpeedSliderContainer.transform.SetParent(this.transform, false);
			this.ShowHabitableZoneContainer.transform.SetParent(this.transform, false);
			this.RingSpinnerContainer.transform.SetParent(this.transform, false);
			this.DescriptionContainer.transform.SetParent(this.transform, false);
			this.RepulsiveGravitySwitchContainer.transform.SetParent(this.transform, false);
		}					
	}
}
