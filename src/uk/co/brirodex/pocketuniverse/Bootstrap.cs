/*
 * Creates the game's controllers at startup and routes the back key between screens. The
 * constructor stores the component in a static singleton, which Disabler, the appearance classes
 * and BodyTexturer read through GetInstance. Awake starts the audio and registers every body
 * prefab and extra body option with Progress. It then initializes progress and rewards, handles
 * the first launch, builds the ordered body list and finally runs the Disabler. Update turns an
 * Escape press into a back action chosen by the state machine's current state.
 */
namespace uk.co.brirodex.pocketuniverse
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using UnityEngine.SceneManagement;
    using UnityEngine.EventSystems;
    using uk.co.brirodex.pocketuniverse.statemachine;
    using uk.co.brirodex.pocketuniverse.mainmenu;
    using uk.co.brirodex.pocketuniverse.loadgamemenu;
    using uk.co.brirodex.pocketuniverse.game;
    using uk.co.brirodex.pocketuniverse.tutorial;
    using uk.co.brirodex.pocketuniverse.panels;
    using uk.co.brirodex.pocketuniverse.audio;
    using uk.co.brirodex.pocketuniverse.input;
    using uk.co.brirodex.pocketuniverse.resources;
    using uk.co.brirodex.pocketuniverse.resources.prefabs;
    using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
    using uk.co.brirodex.pocketuniverse.io;
    using uk.co.brirodex.pocketuniverse.progress;
    using uk.co.brirodex.pocketuniverse.settings;
    using uk.co.brirodex.pocketuniverse.game.hud.view;

    public class Bootstrap : MonoBehaviour
    {
        /// <summary>
        /// Set in the constructor rather than in Awake, so GetInstance already returns this object
        /// while Awake and other components' Awake methods run.
        /// </summary>
        private static Bootstrap instance;

        /// <summary>
        /// Awake uses Audio, Resources, Progress, Rewards and Disabler with no null checks, so
        /// these must be assigned before the scene starts. Achievements is replaced by a new
        /// instance in Awake.
        /// </summary>
        public RateMyApp RateMyApp;
        public MainMenuController MainMenu;
        public LoadGameMenuController LoadGameMenu;
        public GameController Game;
        public TutorialController Tutorial;
        public PanelsController Panels;
        public AudioController Audio;
        public InputController Input;
        public ResourcesContainer Resources;
        public IOController IO;
        public AchievementsController Achievements;
        public ProgressController Progress;
        public SettingsController Settings;
        public RewardsController Rewards;
        public Disabler Disabler;
        private PocketUniverseStateMachine stateMachine;

        private static UnityAction hp;

        public static Bootstrap GetInstance()
        {
            return Bootstrap.instance;
        }

        public PocketUniverseStateMachine StateMachine
        {
            get
            {
                return this.stateMachine;
            }
        }

        /// <summary>
        /// Runs when Unity creates the component, before Awake. Every later construction overwrites
        /// the shared instance.
        /// </summary>
        public Bootstrap()
        {
            instance = this;
        }

        /// <summary>
        /// Unlockables are registered before Progress.Initialize runs. OrderBodies runs after the
        /// progress calls, so it sorts on the IsLocked values they leave behind.
        /// </summary>
        void Awake()
        {
            Application.targetFrameRate = -1;
            this.stateMachine = new PocketUniverseStateMachine();
            this.Audio.Initialize();
            this.Achievements = new AchievementsController();
            foreach (SimpleBodyPrefab simpleBodyPrefab in this.Resources.Prefabs.BodyPrefabs.FullList)
            {
                this.Progress.RegisterUnlockable(simpleBodyPrefab);
            };
            foreach (ExtraBodyOptionView extraBodyOptionView in this.Resources.Prefabs.BodyPrefabs.ExtraBodyList)
            {
                this.Progress.RegisterUnlockable(extraBodyOptionView);
            };
            Progress.Initialize();
            this.Rewards.Initialize();
            // GetInt returns the default 0 when the key has never been saved. The flag is written
            // as 1 only after the first-launch hooks have run.
            if (PlayerPrefs.GetInt("IsFirstLaunch", 0) == 0)
            {
                this.OnFirstLaunch();
                PlayerPrefs.SetInt("IsFirstLaunch", 1);
            }
            // This call sits outside the flag check, so it runs on every start.
            this.Progress.OnFirstLaunch();
            this.OrderBodies();
            this.Disabler.Initialize();
        }

        /// <summary>
        /// Splits the bodies into unlocked then locked, keeping FullList order inside each group.
        /// For example, [A locked, B, C locked, D] becomes [B, D, A, C]. Each call assigns a new
        /// list to OrderedList, so it can be run again after unlock states change.
        /// </summary>
        public void OrderBodies()
        {
            List<SimpleBodyPrefab> list = new List<SimpleBodyPrefab>();
            foreach (SimpleBodyPrefab prefab in this.Resources.Prefabs.BodyPrefabs.FullList)
            {
                if (!prefab.IsLocked)
                {
                    list.Add(prefab);
                }
            }
            foreach (SimpleBodyPrefab prefab2 in this.Resources.Prefabs.BodyPrefabs.FullList)
            {
                if (prefab2.IsLocked)
                {
                    list.Add(prefab2);
                }
            }
            this.Resources.Prefabs.BodyPrefabs.OrderedList = list;
        }

        public void OnFirstLaunch()
        {
            this.Settings.OnFirstLaunch();
            this.Progress.OnFirstLaunch();
            this.MainMenu.OnFirstLaunch();
        }

        void Update()
        {
            // Checks are made in a fixed order. An open rating alert takes the press first, then
            // the per-state cases run, and any other state steps the state machine back.
            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                // CurrentStateKey is cast straight to GameState, so the state machine's keys must
                // be GameState values.
                GameState gameState = (GameState)this.stateMachine.CurrentStateKey;

                //RATING
                if (this.RateMyApp.AlertWindow.gameObject.activeSelf)
                {
                    this.RateMyApp.Hide();
                    return;
                }

                switch (gameState)
                {
                    case GameState.MainMenu:
                        // On the main menu an open credits view is closed first. Otherwise a
                        // yes/no dialog is shown, and only its yes callback quits the application.
                        if (this.Panels.CreditsView.gameObject.activeSelf)
                        {
                            this.Panels.ScreenManager.Back();
                        }
                        else
                        {
                            this.Panels.DialogBoxView.ShowYesNoDialog(() =>
                            {

                                Application.Quit();

                            }, "Exit Pocket Universe", "Are you sure you want to exit Pocket Universe?");
                        }

                        return;

                    case GameState.BodySelect:
                        this.Game.HeadsUpDisplay.BodySelectionView.Back();
                        return;

                    case GameState.Tutorial:
                        // Invoking the skip button's onClick runs the same listeners as tapping
                        // it.
                        this.Tutorial.View.SkipButton.onClick.Invoke();
                        return;

                    case GameState.Play:
                        // An open screenshot share view is closed first; otherwise the game moves
                        // to the pause menu.
                        if (this.Panels.ScreenshotShareView.gameObject.activeSelf)
                        {
                            this.Panels.ScreenManager.Back();
                        }
                        else
                        {
                            this.StateMachine.TransitionToState(GameState.PauseMenu);
                        }

                        return;

                    case GameState.PauseMenu:
                        // In the pause menu Escape only closes an open dialog box and otherwise
                        // does nothing.
                        if (this.Panels.DialogBoxView.gameObject.activeSelf)
                        {
                            this.Panels.ScreenManager.Back();
                        }
                        return;

                    case GameState.AchievementsMenu:
                        if (this.Panels.AchievementsDetailsView.gameObject.activeSelf)
                        {
                            this.Panels.ScreenManager.Back();
                        }
                        else
                        {
                            this.StateMachine.TransitionBack();
                        }
                        return;
                }
                // Reached only for states that have no case above.
                this.StateMachine.TransitionBack();
            }
        }
    }
}
