/*
 * Sends pointer clicks on the label to its EditableLabel's OnLabelTap.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace uk.co.brirodex.pocketuniverse {
	public class LabelButton : MonoBehaviour, IPointerClickHandler {

		public EditableLabel EditableLabel;

		public void OnPointerClick(PointerEventData eventData) {
			EditableLabel.OnLabelTap();
		}
	}
}
