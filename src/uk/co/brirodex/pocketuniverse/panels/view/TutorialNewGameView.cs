/*
 * Lets the player name a new galaxy, either by typing or by generating a name, and starts a game
 * with that name.
 */
namespace uk.co.brirodex.pocketuniverse.panels.view
{
    using uk.co.brirodex.pocketuniverse.game;
    using UnityEngine;
    using UnityEngine.UI;

    public class TutorialNewGameView : MonoBehaviour
    {
        public InputField NameInputField;
        public Button RandomizeButton;
        public Button ConfrimButton;
        
        #region Monobehaviour
        void Awake()
        {
            this.RandomizeButton.onClick.AddListener(this.OnRandomizeButtonClick);
            // Calling this once in Awake fills the field with a generated name from the start.
            this.OnRandomizeButtonClick();

            this.ConfrimButton.onClick.AddListener(() =>
            {
                // The model takes whatever text the field holds at the moment of the click,
                // whether typed or generated.
                GameModel model = new GameModel(this.NameInputField.text);
                                Bootstrap.GetInstance().Game.LoadGame(model);
            });
        } 
        #endregion

        #region Input-Callbacks
        public void OnRandomizeButtonClick()
        {
            string galaxyName = NameGenerator.GenerateGalaxyName();
            NameInputField.text = galaxyName;
        }
        #endregion
    }
}
