/*
 * Holds the main menu's scene references. OnFirstLaunch flags the menu view so New Game opens the
 * tutorial, and tells the tutorial to continue straight to a new game.
 */
using UnityEngine;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.mainmenu.view;

namespace uk.co.brirodex.pocketuniverse.mainmenu
{
    /**
     * This class controls the main menu.
     */
    public class MainMenuController : MonoBehaviour
    {
        public CameraController CameraController;
        public Camera Camera;
        public Camera UICamera;
        public Canvas Canvas;
        public MainMenuView MainMenuView;
        
        public MainMenuSceneGenerator SceneGenerator;
        
        public void OnFirstLaunch()
        {
            MainMenuView.IsFirstLaunch = true;
            Bootstrap.GetInstance().Tutorial.ShouldGoStraightToNewGame = true;
        }
    }
}
