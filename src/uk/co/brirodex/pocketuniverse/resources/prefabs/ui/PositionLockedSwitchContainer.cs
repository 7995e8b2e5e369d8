/*
 * Two-button lock switch: each click calls SetState, which shows the matching image and raises
 * OnSwitch with the new state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class PositionLockedSwitchContainer : MonoBehaviour
	{
		public Text Label;
		public Image LockedImage;
		public Image UnlockedImage;
		public Button LockedButton;
		public Button UnlockedButton;

		private OnSwitchEvent onSwitch;

		/// <summary>
		/// Created on first access, so listeners can subscribe before or after Awake.
		/// </summary>
		public OnSwitchEvent OnSwitch
		{
			get
			{
				if (this.onSwitch == null)
					this.onSwitch = new OnSwitchEvent();

				return this.onSwitch;
			}
		}

		private void Awake ()
		{
			this.LockedButton.onClick.AddListener(() => this.SetState(true));
			this.UnlockedButton.onClick.AddListener(() => this.SetState(false));
		}

		/// <summary>
		/// Raises OnSwitch on every call, even when the state is unchanged or set from code.
		/// </summary>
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
