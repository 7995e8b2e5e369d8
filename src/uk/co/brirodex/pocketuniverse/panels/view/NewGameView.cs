/*
 * Collects a name for a new game and starts it. Start wires the three buttons and pre-fills a
 * random galaxy name; confirm builds a GameModel from whatever the field holds and passes it to
 * the game loader, and cancel returns through the state machine.
 */
using UnityEngine;
using UnityEngine.UI;


namespace uk.co.brirodex.pocketuniverse.panels.view {
	
	public class NewGameView : MonoBehaviour {
		public InputField NameInputField;

		public Button RandomizeButton;
		public Button ConfrimButton;
		public Button CancelButton;

		void Start () {
			RandomizeButton.onClick.AddListener(OnRandomizeButtonClick);
			ConfrimButton.onClick.AddListener(OnConfirmButtonClick);
			CancelButton.onClick.AddListener(OnCancelButtonClick);
			OnRandomizeButtonClick();
		}


		public void OnRandomizeButtonClick() {
			string name = NameGenerator.GenerateGalaxyName();
			NameInputField.text = name;
		}

		public void OnConfirmButtonClick() {
			// The field text is used as entered, including any edits to the generated name.
			GameModel newModel = new GameModel(NameInputField.text);

			Bootstrap.GetInstance().Game.LoadGame(newModel);
		}

		public void OnCancelButtonClick() {
			Bootstrap.GetInstance().StateMachine.TransitionBack();
		}
	}
}
