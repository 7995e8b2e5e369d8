/*
 * A reusable modal that shows either a confirm/cancel pair or a single okay button. A Show method
 * registers the caller's listeners, fills the text and pushes the dialog with the screen manager.
 * Pressing a button invokes the matching event, whose first listener is always Hide: it clears
 * both events and pops the screen, so each Show call owns the dialog until dismissed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace uk.co.brirodex.pocketuniverse.panels.view {

	public class DialogBoxView : MonoBehaviour {

		public class ConfirmEvent: UnityEvent {}
		public class CancelEvent: UnityEvent {}

		public Text Title;
		public Text Content;

		public Button ConfirmButton;
		public Text ConfirmButtonText;

		public Button CancelButton;
		public Text CancelButtonText;

		public Button OkayButton;
		public Text OkayButtonText;

		private ConfirmEvent onConfirm;
		private CancelEvent onCancel;

		/// <summary>
		/// Creating the events lazily means Initialize runs on first use of either property, before
		/// any listener is added.
		/// </summary>
		private ConfirmEvent OnConfirm{
			get{
				if(onConfirm == null) {
					Initialize();
				}

				return onConfirm;
			}
		}

		private CancelEvent OnCancel{
			get{
				if(onCancel == null) {
					Initialize();
				}

				return onCancel;
			}
		}

		/// <summary>
		/// Confirm and okay buttons both raise the same confirm event; only the cancel button
		/// raises cancel.
		/// </summary>
		public void Initialize() {
			onConfirm = new ConfirmEvent();
			onCancel = new CancelEvent();

			OkayButton.onClick.AddListener(()=> {
				onConfirm.Invoke();
			});

			ConfirmButton.onClick.AddListener(()=>{
				onConfirm.Invoke();
			});

			CancelButton.onClick.AddListener(()=>{
				onCancel.Invoke();
			});
		}


		/// <summary>
		/// Earlier listeners are cleared so a listener from a previous dialog cannot fire again.
		/// Hide goes in first, then the caller's listener if one is given; a null listener still
		/// leaves a button that dismisses.
		/// </summary>
		public void RegisterOnConfirmListener(UnityAction listener) {
			OnConfirm.RemoveAllListeners();

			OnConfirm.AddListener(this.Hide);

			if(listener != null){
				OnConfirm.AddListener(listener);
			}
		}

		public void RegisterOnCancelListener(UnityAction listener) {
			OnCancel.RemoveAllListeners();
			OnCancel.AddListener(this.Hide);

			if(listener != null){
				OnCancel.AddListener(listener);
			}
		}

		private void RemoveAllListeners() {
			OnCancel.RemoveAllListeners();
			OnConfirm.RemoveAllListeners();
		}

		/// <summary>
		/// An okay text selects single-button mode; null or empty selects the confirm/cancel pair.
		/// All five texts are written either way.
		/// </summary>
		private void SetContent(string title, string message, string confirmText, string cancelText, string okayText) {
			
			//Certain dialogs just need one button to dismiss.
			if(okayText == null || okayText == string.Empty) {
				OkayButton.gameObject.SetActive(false);
				ConfirmButton.gameObject.SetActive(true);
				CancelButton.gameObject.SetActive(true);
			} else {
				OkayButton.gameObject.SetActive(true);
				ConfirmButton.gameObject.SetActive(false);
				CancelButton.gameObject.SetActive(false);
			}

			Content.text = message;
			OkayButtonText.text = okayText;
			ConfirmButtonText.text = confirmText;
			CancelButtonText.text = cancelText;
			Title.text = title;
		}

		/// <summary>
		/// Listeners are cleared before the screen is popped, so a second press on the same dialog
		/// finds no listeners.
		/// </summary>
		public void Hide() {
			RemoveAllListeners();

			Bootstrap.GetInstance().Panels.ScreenManager.Back();
		}
			
		public void ShowYesNoDialog(UnityAction onConfirmListener, UnityAction onCancelListener, string title, string message) {
			ShowTwoButtonDialog(onConfirmListener, onCancelListener, title, message, "YES", "NO");
		}

		/// <summary>
		/// Cancel only dismisses the dialog here.
		/// </summary>
		public void ShowYesNoDialog(UnityAction onConfirmListener, string title, string message) {
			ShowYesNoDialog(onConfirmListener, null, title, message);
		}

		public void ShowOkayDialog(UnityAction onOkayListener, string title, string message) {
			ShowOneButtonDialog(onOkayListener, title, message, "OKAY");
		}

		/// <summary>
		/// Passing null as okay text makes SetContent show the two-button layout.
		/// </summary>
		public void ShowTwoButtonDialog(UnityAction onConfirmListener, UnityAction onCancelListener, string title, string message, string confirmButtonText, string cancelButtonText) {

			RegisterOnCancelListener(onCancelListener);
			RegisterOnConfirmListener(onConfirmListener);
			SetContent(title, message, confirmButtonText, cancelButtonText, null);
			Bootstrap.GetInstance().Panels.ScreenManager.Forward(gameObject);
		}

		/// <summary>
		/// Cancel listeners are left as they are, since the cancel button is hidden in this layout.
		/// </summary>
		public void ShowOneButtonDialog(UnityAction onConfirmListener, string title, string message, string buttonText) {

			RegisterOnConfirmListener(onConfirmListener);
			SetContent(title, message, null, null, buttonText);
			Bootstrap.GetInstance().Panels.ScreenManager.Forward(gameObject);
		}
	}
}
