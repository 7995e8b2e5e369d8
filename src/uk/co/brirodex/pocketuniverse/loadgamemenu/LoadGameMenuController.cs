/*
 * Builds the load game screen's two tile lists from the IO lists on Bootstrap, one tile per saved
 * game and one per example game, and switches between the My Games and Examples tabs. Each tile
 * gets its model through Initialize. A tile's delete request comes back through Delete, which
 * removes the save and rebuilds both lists so the screen matches IO again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.loadgamemenu.view;

namespace uk.co.brirodex.pocketuniverse.loadgamemenu
{
    /**
     * This class is the load game menu.
     */
    public class LoadGameMenuController : MonoBehaviour
    {
        public Camera Camera;
        public Canvas Canvas;
        public Transform Universe;
        public ScrollSnap SavedGamesScroller;
        public ScrollSnap ExampleGamesScroller;
        public Button MyGamesButton;
        public Button ExamplesButton;
        public Button BackButton;
        public CanvasGroup ScrollerCanvasGroup;
        public RectTransform TopBar;
        public GameObject NoSavedGames;
        public GameObject MyGames;
        public GameObject Examples;
        
        void Awake()
        {
            BackButton.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().StateMachine.TransitionBack();
                });
            
            SavedGamesScroller.OnSelectedObjectChanged.AddListener((GameObject obj) => {
            });
            
            // The two tab handlers mirror each other: the shown tab has its button disabled and
            // its panel active, the other the reverse, so exactly one panel is visible after
            // either click.
            MyGamesButton.onClick.AddListener(() =>
                {
                    MyGamesButton.interactable = false;
                    ExamplesButton.interactable = true;
                    MyGames.SetActive(true);
                    Examples.SetActive(false);
                });
            ExamplesButton.onClick.AddListener(() =>
                {
                    MyGamesButton.interactable = true;
                    ExamplesButton.interactable = false;
                    MyGames.SetActive(false);
                    Examples.SetActive(true);
                });
        }
        
        public void RepopulateSavedGames()
        {
            // Both lists are cleared before rebuilding, so calling this again replaces the tiles
            // instead of adding duplicates.
            SavedGamesScroller.ScrollRect.content.DestroyAllChildren();
            ExampleGamesScroller.ScrollRect.content.DestroyAllChildren();
            List<GameModel> savedGames = Bootstrap.GetInstance().IO.SavedGames;
            for (int i = 0; i < savedGames.Count; i++)
            {
                GameObject obj = Instantiate(Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs.SavedGameView);
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position under the scroll content.
                obj.transform.SetParent(SavedGamesScroller.ScrollRect.content, false);
                uk.co.brirodex.pocketuniverse.loadgamemenu.view.SavedGameView view = obj.GetComponent<uk.co.brirodex.pocketuniverse.loadgamemenu.view.SavedGameView>();
                view.Initialize(savedGames[i]);
            }
            // The no saved games placeholder shows only when the saved list is empty; the example
            // list has no such placeholder.
            if (savedGames.Count > 0)
            {
                NoSavedGames.SetActive(false);
            }
            else
            {
                NoSavedGames.SetActive(true);
            }
            List<GameModel> exampleGames = Bootstrap.GetInstance().IO.ExampleGameModels;
            for (int i = 0; i < exampleGames.Count; i++)
            {
                GameObject obj = Instantiate(Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs.ExampleSavedGameView);
                obj.transform.SetParent(ExampleGamesScroller.ScrollRect.content, false);
                uk.co.brirodex.pocketuniverse.loadgamemenu.view.ExampleSavedGameView view = obj.GetComponent<uk.co.brirodex.pocketuniverse.loadgamemenu.view.ExampleSavedGameView>();
                view.Initialize(exampleGames[i]);
            }
        }
        
        public void Delete(GameModel model)
        {
            Bootstrap.GetInstance().Audio.DeleteSavedGame.Play();
            Bootstrap.GetInstance().IO.Delete(model);
            // Rebuilding after IO.Delete re-reads IO.SavedGames, so the deleted tile disappears
            // and the placeholder returns if it was the last save.
            RepopulateSavedGames();
        }
        
        
    }
    
    
}
