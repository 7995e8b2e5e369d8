/*
 * Drives the tutorial as an ordered list of stages. Initialize overrides several settings, places
 * the main camera, deactivates every stage, then activates and initializes the first. NextStep is
 * then called repeatedly and advances only once the current stage reports IsComplete: it cleans
 * that stage up and initializes the next. Passing the last stage calls EndTutorial, which returns
 * to the main menu, and CleanUp releases whichever stage is current and reloads the settings.
 */
using System.Collections.Generic;
using UnityEngine;
using uk.co.brirodex.pocketuniverse.tutorial.stage;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using uk.co.brirodex.pocketuniverse.statemachine;

namespace uk.co.brirodex.pocketuniverse.tutorial
{
    public class TutorialController : MonoBehaviour 
    {
        public Light Light;
        public Camera Camera;
        public uk.co.lorririo.components.CameraController CameraController;
        public Camera RenderTextureCamera;
        public uk.co.lorririo.components.CameraController RenderTextureCameraController;
        public Transform Universe;
        public List<TutorialStage> Stages;
        public TutorialView View;

        /// <summary>
        /// Index into Stages, from 0 up to Stages.Count; reaching Count means every stage has been
        /// passed, and CurrentStage then returns null.
        /// </summary>
        private int currentStageIndex;

        // For New Menu Flow
        [HideInInspector]
        public bool ShouldGoStraightToNewGame;

        public bool IsSkippingTutorial;

        public TutorialStage CurrentStage
        {
            get
            {
                // Guards the finished state: with 3 stages and an index of 3, null is returned
                // instead of reading past the list.
                if (this.currentStageIndex >= this.Stages.Count)
                {
                    return null;
                }

                return this.Stages[this.currentStageIndex];
            }
        }
         
        // Use this for initialization
        public void Initialize()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            // Set configurations for Tutorial
            bootstrap.Settings.PlanetSize = 1f;
            bootstrap.Settings.LabelsEnabled = false;
            bootstrap.Settings.TrailsEnabled = false;

            // At (0, 10, -10) pitched 45 degrees down, the forward ray (0, -0.707, 0.707) reaches
            // the world origin after about 14.1 units, so the camera looks at the centre; the pose
            // is set before CameraController.Init runs.
            this.Camera.transform.position = new Vector3(0, 10, -10);
            this.Camera.transform.localRotation = Quaternion.Euler(45, 0, 0);
            this.CameraController.Init();

            // All stages start inactive so only the current one shows; Stages needs at least one
            // entry, or CurrentStage is null on the lines below.
            foreach (var stage in this.Stages)
            {
                stage.gameObject.SetActive(false);
            }
            this.currentStageIndex = 0;
            this.CurrentStage.gameObject.SetActive(true);
            this.CurrentStage.Initialize();

            this.View.NextButton.gameObject.SetActive(true);

            this.Light.gameObject.SetActive(true);
            Bootstrap.GetInstance().MainMenu.MainMenuView.IsFirstLaunch = false;
            bootstrap.Settings.TemperatureEnabled = false;
        }

        public void CleanUp()
        {
            // CurrentStage is null once the index has passed the last stage, whose cleanup
            // NextStep has already run.
            if (this.CurrentStage != null)
            {
                this.CurrentStage.CleanUp();
            }

            // Reloads Settings, whose PlanetSize, LabelsEnabled, TrailsEnabled and
            // TemperatureEnabled were overwritten by Initialize.
            Bootstrap.GetInstance().Settings.Load();
        }

        private bool IsFirstLaunch()
        {
            bool isFirstLaunch = PlayerPrefs.GetInt("Tutorial/FirstLaunch", 0) == 0;
            PlayerPrefs.SetInt("Tutorial/FirstLaunch", 1);
            return isFirstLaunch;
        }

        public void NextStep()
        {
            // Already past the end, so a further call only repeats EndTutorial.
            if (this.currentStageIndex >= this.Stages.Count)
            {
                this.EndTutorial();
                return;
            }
            
            // An unfinished stage swallows the call, so calls made before the stage's sequence
            // finishes have no effect.
            if (!this.Stages[this.currentStageIndex].IsComplete())
            {
                return;
            }

            // The old stage is cleaned up before the index moves; several stages do their scripted
            // action (scrolling, spawning, launching) in CleanUp, so it happens as the player
            // leaves that stage.
            this.Stages[this.currentStageIndex].CleanUp();
            this.currentStageIndex++;
            if (this.currentStageIndex < this.Stages.Count)
            {
                this.Stages[this.currentStageIndex].Initialize();
            }
            else
            {
                this.EndTutorial();
            }
        }

        /// <summary>
        /// Finished Tutorial
        /// </summary>
        public void EndTutorial ()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.MoveRotateToggleButton.SetIsOnImmediately(true, false);

            // The flag is cleared before use, so the direct jump to the new game screen happens
            // once; both branches enter the main menu state first.
            if(this.ShouldGoStraightToNewGame)
            {
                this.ShouldGoStraightToNewGame = false;
                bootstrap.StateMachine.TransitionToState(GameState.MainMenu);
                bootstrap.Panels.ScreenManager.Forward(Bootstrap.GetInstance().Panels.TutorialNewGameView.gameObject);
            }
            else
            {
                bootstrap.StateMachine.TransitionToState(GameState.MainMenu);
            }
        }
    }
}
