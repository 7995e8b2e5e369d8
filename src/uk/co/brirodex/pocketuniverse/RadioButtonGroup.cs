/*
 * Makes buttons act as radio buttons: the clicked one turns non-interactable to mark selection;
 * all others re-enable and deselect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse {
	public class RadioButtonGroup : MonoBehaviour {
		public Button[] Buttons;

		int selectedIndex;

		// Use this for initialization
		void Start() {
			for (int i = 0; i < Buttons.Length; i++) {
				// Copying i gives each listener its own index.
				int index = i;
				Buttons[i].onClick.AddListener(() => OnButtonClick(index));
			}
		}

		void OnButtonClick(int index) {
			foreach (var button in Buttons) {
				button.interactable = true;
				button.OnDeselect(null);
			}
			Buttons[index].interactable = false;
		}
	}
}
