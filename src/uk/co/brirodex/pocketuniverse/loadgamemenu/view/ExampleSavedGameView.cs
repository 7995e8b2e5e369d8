/*
 * Shows one example game tile: Initialize fills the title and screenshot from the model, the load
 * button starts that game, and tapping the tile scrolls the examples list to it.
 */
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.loadgamemenu;

namespace uk.co.brirodex.pocketuniverse.loadgamemenu.view
{
    /**
     * This view controls the example game tiles in the Load Game Screen.
     */
    public class ExampleSavedGameView : MonoBehaviour
    {
        public GameModel GameModel;
        public Button Button;
        public Text Title;
        public Button LoadButton;
        public RawImage Screenshot;
        
        void Start()
        {
            LoadButton.onClick.AddListener(() =>
                {
                    // GameModel is read at click time, not when the listener is added, so
                    // Initialize may run before or after Start.
                    Bootstrap.GetInstance().Game.LoadGame(GameModel);
                });
            Button.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().LoadGameMenu.ExampleGamesScroller.ScrollTo(gameObject, 0.5f);
                });
        }
        
        public void Initialize(GameModel model)
        {  
            GameModel = model;
            Title.text = GameModel.Name;
            Screenshot.texture = GameModel.Screenshot;
        }
    }
}
