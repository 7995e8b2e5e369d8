/*
 * Wires the pause menu's buttons to the state machine, the save system and the dialog boxes, and
 * fades the achievements button in and out. Awake registers each click handler once. Resume and
 * the background button both go back to the previous state. Clearing the universe and leaving with
 * unsaved changes both ask first through a dialog, and the actual work runs in that dialog's
 * callback. Every tween here uses unscaled time, so the animations still run while the game is
 * paused.
 */
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.brirodex.pocketuniverse.game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.panels.view
{
    /// <summary>
    /// Controls for the Pause Menu.
    /// </summary>
    public class PauseMenuView : MonoBehaviour
    {
        public Button ResumeButton;
        public Button SettingsButton;
        public Button SaveButton;
        public Button ExitToMenuButton;
        public Button AchievementsButton;
        public Button ClearUniverseButton;
        public Button BackgroundResumeButton;

        /// <summary>
        /// The property below fills this field on first read, so GetComponent runs only once.
        /// OnExit's completion callback reads the field directly.
        /// </summary>
        private CanvasGroup achievementsButtonCanvasGroup;
        
        //Used to fade out the Achievements Button.
        private CanvasGroup AchievementsButtonCanvasGroup
        {
            get
            {
                if (this.achievementsButtonCanvasGroup == null)
                {
                    this.achievementsButtonCanvasGroup = this.AchievementsButton.GetComponent<CanvasGroup>();
                }
                return this.achievementsButtonCanvasGroup;
            }
        }

        #region Monobehaviour
        private void Awake()
        {
            this.SettingsButton.onClick.AddListener(OnSettingsButtonClick);
            this.ResumeButton.onClick.AddListener(OnResumeButtonClick);
            this.BackgroundResumeButton.onClick.AddListener(OnResumeButtonClick);
            this.ExitToMenuButton.onClick.AddListener(OnExitToMenuButtonClick);
            this.SaveButton.onClick.AddListener(OnSaveButtonClick);

            this.AchievementsButton.onClick.AddListener(() => Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.AchievementsMenu));

            this.ClearUniverseButton.onClick.AddListener(() =>
            {
                // The clear runs only if the player answers yes. The universe is wiped, the
                // restart sound plays and the state returns to Play before the flash begins.
                Bootstrap.GetInstance().Panels.DialogBoxView.ShowYesNoDialog(() =>
                {
                    var app = Bootstrap.GetInstance();
                    app.Game.ClearUniverse();
                    app.Audio.Restart.Play();
                    Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.Play);

                    //Screen Flash.
                    var seq = DOTween.Sequence().SetUpdate(true);
                    // The flash object is switched on for the fades and switched off again when t2
                    // finishes.
                    app.Panels.ScreenFlash.gameObject.SetActive(true);

                    Tweener t1 = app.Panels.ScreenFlash.DOFade(1, 0.5f).SetUpdate(true);

                    Tweener t2 = app.Panels.ScreenFlash.DOFade(0, 1f).SetUpdate(true);

                    t2.OnComplete(
                        () =>
                        {
                            app.Panels.ScreenFlash.gameObject.SetActive(false);
                        });

                    // Timing: a 0.5 s fade up, a 0.5 s hold at full, then a 1 s fade out, 2 s in
                    // all.
                    seq.Append(t1).
                        AppendInterval(0.5f).
                        Append(t2);
                        seq.Play();
                    }, "Are you sure?", "This will destroy everything in your universe, are you sure?");
            });
        }
        #endregion

        #region Input-Callbacks
        public void OnSettingsButtonClick()
        {
            Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.SettingsMenu);
        }

        public void OnResumeButtonClick()
        {
            Bootstrap.GetInstance().StateMachine.TransitionBack();
        }

        public void OnExitToMenuButtonClick()
        {
            // When IO is not up to date, the player is offered a save first. Both answers end in
            // the main menu; Yes calls Save before the transition and ignores its result.
            if (!Bootstrap.GetInstance().IO.IsUpToDate)
            {
                Bootstrap.GetInstance().Panels.DialogBoxView.ShowTwoButtonDialog(() => { 
                    Bootstrap.GetInstance().IO.Save();
                    Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.MainMenu);
                }, () => {
                    Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.MainMenu);
                }, "Save Game?", "Would you like to save your game?", "Yes", "No");
            }
            else
            {
                Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.MainMenu);
            }
        }

        public void OnSaveButtonClick()
        {
            var app = Bootstrap.GetInstance();
            // Save reports success as a bool. On success, the OK callback offers the rating prompt
            // only if the player has not rated yet. On failure, the callback does nothing.
            if (app.IO.Save())
            {
                app.Panels.DialogBoxView.ShowOkayDialog(() =>
                {
                    if (!app.RateMyApp.HasRatedApp())
                    {
                        app.RateMyApp.Show(true);
                    }
                }, "Saved", "Your game has been saved successfully.");
            }
            else
            {
                app.Panels.DialogBoxView.ShowOkayDialog(() =>
                {
                }, "Error", "Your game was not saved, please try again.");
            }
        }
        #endregion

        #region Animations
        public void OnEnter()
        {
            var seq = DOTween.Sequence().SetUpdate(true);
            // The button waits at alpha 0 for 0.5 s, then fades to 1 over 0.3 s.
            seq.AppendInterval(0.5f);
            // The button is activated and its alpha zeroed right away, before the delay, so it
            // never shows at a leftover alpha.
            AchievementsButtonCanvasGroup.gameObject.SetActive(true);
            AchievementsButtonCanvasGroup.alpha = 0f;
            Tweener t = AchievementsButtonCanvasGroup.DOFade(1f, 0.3f).SetUpdate(true);
            seq.Append(t);
            seq.Play();
        }

        public void OnExit()
        {
            var seq = DOTween.Sequence().SetUpdate(true);
            // The button is forced visible and opaque so the fade always starts from full. The
            // object is switched off only after the 0.3 s fade completes.
            AchievementsButtonCanvasGroup.gameObject.SetActive(true);
            AchievementsButtonCanvasGroup.alpha = 1f;
            Tweener t = AchievementsButtonCanvasGroup.DOFade(0, 0.3f).SetUpdate(true);
            seq.Append(t);
            seq.OnComplete( () =>
            {
                this.achievementsButtonCanvasGroup.gameObject.SetActive(false);
            });
            seq.Play();
        }
        #endregion
    }
}
