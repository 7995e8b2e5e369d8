/*
 * Holds the scene references to the UI camera, canvas, dimmer, screen manager and every panel
 * view. Views reach each other through Bootstrap.GetInstance().Panels rather than holding their
 * own links, so these fields must be filled in the Unity inspector.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.panels.view;


namespace uk.co.brirodex.pocketuniverse.panels {

	public class PanelsController : MonoBehaviour {

		public Camera UICamera;
		public Canvas Canvas;
     
		public DimmerAnimator Dimmer;

		public ScreenManager ScreenManager;

		public PauseMenuView PauseMenuView;
		public SettingsMenuView SettingsMenuView;
		public NewGameView NewGameView;

		public LoadingView LoadingView;
		public DialogBoxView DialogBoxView;

		public CanvasGroup ScreenFlash;
		public CanvasGroup ScreenBlackOut;

		public ScreenshotShareView ScreenshotShareView;

		public AchievementsListView AchievementsListView;
		public AchievementDetailsView AchievementsDetailsView;

		public CreditsView CreditsView;

		public TutorialNewGameView TutorialNewGameView;

		public MoreGamesView MoreGamesView;
	}
}
