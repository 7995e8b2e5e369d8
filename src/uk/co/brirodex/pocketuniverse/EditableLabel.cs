/*
 * Shows a text label that turns into an InputField when tapped and back into the label when
 * editing ends. Awake wires the field's events, adds a LabelButton so taps reach OnLabelTap, and
 * hides the field. It also resizes after the first frame, once layout can report a preferred
 * width. While typing, the label stays hidden but is kept up to date so the width follows the
 * text. When editing ends, OnTextChanged is raised with the final string. Setting Text directly
 * only resizes and raises no event.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse {

	public class EditableLabel : MonoBehaviour {

		public InputField InputField;
		public Text Label;

		RectTransform rectTransform;

		TextChangedEvent onTextChanged;

		/// <summary>
		/// Created on first access, so listeners can subscribe before or after Awake.
		/// </summary>
		public TextChangedEvent OnTextChanged {
			get {
				if (onTextChanged == null) {
					onTextChanged = new TextChangedEvent();
				}
				return onTextChanged;
			}
		}

		public string Text {
			get {
				return Label.text;
			}
			set {
				Label.text = value;
				ResizeToFitText();
			}
		}

		void Awake() {
			rectTransform = GetComponent<RectTransform>();

			InputField.onEndEdit.AddListener(OnEndEdit);
			InputField.onValueChanged.AddListener(OnValueChanged);
			LabelButton button = Label.gameObject.AddComponent<LabelButton>();
			button.EditableLabel = this;

			InputField.gameObject.SetActive(false);

			StartCoroutine(ResizeToFitTextAfterFrame());
		}

		public IEnumerator ResizeToFitTextAfterFrame() {
			yield return new WaitForEndOfFrame();
			ResizeToFitText();
		}

		public void ResizeToFitText() {
			// Example: parent 1000 wide gives at most 1000 - 180 = 820 for text; a 1000-wide
			// preferred text is cut to 820, giving offsets -500 and +500, centred on the anchors.
			float padding = 45f * 2;
			float width = LayoutUtility.GetPreferredWidth(Label.rectTransform);
			float maximumAvailableWidth = transform.parent.GetComponent<RectTransform>().rect.width - 2 * padding;
			if (width > maximumAvailableWidth) {
				width = maximumAvailableWidth;
			}

			rectTransform.offsetMin = new Vector2(-width / 2 - padding, rectTransform.offsetMin.y);
			rectTransform.offsetMax = new Vector2(width / 2 + padding, rectTransform.offsetMax.y);
		}

		void OnValueChanged(string text) {
			// The label is briefly enabled so its preferred width can be measured, then hidden
			// again because the input field is what shows.
			Label.gameObject.SetActive(true);
			Label.text = text;
			ResizeToFitText();
			Label.gameObject.SetActive(false);
		}

		void OnEndEdit(string text) {
			InputField.gameObject.SetActive(false);
			Label.gameObject.SetActive(true);
			Label.text = text;
			OnTextChanged.Invoke(text);
			ResizeToFitText();
		}

		public void OnLabelTap() {
			string text = Label.text;
			Label.gameObject.SetActive(false);
			InputField.gameObject.SetActive(true);
			InputField.text = text;
			InputField.ActivateInputField();
		}
	}
}
