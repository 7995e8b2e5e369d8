/*
 * Two-button switch: each click calls SetState, which swaps the visible image and raises OnSwitch.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class ShowHabitableZoneContainerView : MonoBehaviour
	{
		public Text Label;
		public Image LockedImage;
		public Image UnlockedImage;
		public Button LockedButton;
		public Button UnlockedButton;
		public OnSwitchEvent OnSwitch;

		private void Awake ()
		{
			this.LockedButton.onClick.AddListener(() => this.SetState(true));
			this.UnlockedButton.onClick.AddListener(() => this.SetState(false));
			// OnSwitch is replaced here, so any listeners added before Awake, including any set in
			// the Inspector, are dropped. Subscribe after Awake.
			this.OnSwitch = new OnSwitchEvent();
		}

		public void SetState (bool isOn)
		{
			this.LockedImage.enabled = isOn;
			this.UnlockedImage.enabled = !isOn;
			this.OnSwitch.Invoke(isOn);
		}


		public class OnSwitchEvent : UnityEvent<bool>
		{
		}
	}
}
