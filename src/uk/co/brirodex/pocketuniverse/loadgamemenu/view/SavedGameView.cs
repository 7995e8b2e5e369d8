/*
 * Shows one saved game tile with its title, creation time and screenshot. Its buttons load the
 * game, ask before deleting it, or scroll the saved games list to the tile.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.loadgamemenu;

namespace uk.co.brirodex.pocketuniverse.loadgamemenu.view
{
    /**
     * This view controls the saved game tiles in the Load Game Screen.
     */
    public class SavedGameView : MonoBehaviour
    {
        public GameModel GameModel;
        public Text Title;
        public Button Button;
        public Button LoadButton;
        public Button DeleteButton;
        public Text CreatedAtText;
        public RawImage Screenshot;
        
        void Start()
        {
            LoadButton.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().Game.LoadGame(GameModel);
                });
            DeleteButton.onClick.AddListener(() =>
                {
                    // The delete runs only on the dialog's yes callback, and LoadGameMenu.Delete
                    // then rebuilds the list, destroying this tile along with the others.
                    Bootstrap.GetInstance().Panels.DialogBoxView.ShowYesNoDialog(() =>
                    {
                        Bootstrap.GetInstance().LoadGameMenu.Delete(GameModel);
                    }, "Delete Saved Game", "Are you sure you want to delete this saved game?");
                });
            Button.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().LoadGameMenu.SavedGamesScroller.ScrollTo(gameObject, 0.5f);
                });
        }
        
        public void Initialize(GameModel model)
        {  
            GameModel = model;
            Title.text = GameModel.Name;
            // CreatedAt holds DateTime ticks, so this rebuilds the creation time; the format puts
            // two spaces between the date and the time.
            CreatedAtText.text = new DateTime(GameModel.CreatedAt).ToString("yyyy/MM/dd  HH:mm");
            Screenshot.texture = GameModel.Screenshot;
        }
    }
}
