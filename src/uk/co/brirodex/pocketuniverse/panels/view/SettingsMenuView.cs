/*
 * Binds the settings window's buttons. Accept saves the settings and cancel reloads them; both
 * then return to the previous state at the end of the frame. The graphics low and high buttons set
 * the button group's value to 0 or 1 and show the matching indicator. Awake presses one of them to
 * match the current quality level. Around each save and load, every tab panel is switched on, then
 * all are hidden and only the active tab is shown again.
 */
namespace uk.co.brirodex.pocketuniverse.panels.view
{
    using System.Collections;
    using System.Collections.Generic;
    using uk.co.lorririo.components.settingsmanager;
    using uk.co.brirodex.pocketuniverse.statemachine;
    using uk.co.brirodex.pocketuniverse.game;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// View settings for Settings Menu. Components with interactable controls have callbacks setup.
    /// </summary>
    public class SettingsMenuView : MonoBehaviour
    {
        [Header("Audio")]
        public Slider MusicVolumeSlider;
        public Slider SoundFXVolumeSlider;

        [Header("General")]
        public Slider SensitivitySlider;

        [Header("Graphics")]
        public IntegerButtonGroup GraphicsButtonGroup;
        public Button GraphicsHighButton;
        public Button GraphicsLowButton;
        public Image GraphicsHighIndicator;
        public Image GraphicsLowIndicator;

        [Header("Vibration")]
        public Switch VibrationEnabledSwitch;

        [Header("Auto Save")]
        public Switch AutoSaveEnabledSwitch;

        [Header("Visibility")]
        public Switch GridEnabledSwitch;
        public Switch TrailsEnabledSwitch;
        public Switch HeatEnabledSwitch;
        public Switch LabelsEnabledSwitch;
        public Slider PlanetSizeSlider;

        [Header("Buttons")]
        public Button CancelButton;
        public Button AcceptButton;
        public TabbedPanel TabbedPanel;
        public Button RateButton;
        public Button ResetProgressButton;

        [Header("Sliders")]
        public CanvasGroup SettingsWindowCanvasGroup;
        public CanvasGroup VisibilitySliderCanvasGroup;

        #region Monobehaviour
        private void Awake()
        {
            this.AcceptButton.onClick.AddListener(Save);
            this.CancelButton.onClick.AddListener(Cancel);

            this.RateButton.onClick.AddListener( () =>
            {
                Bootstrap.GetInstance().RateMyApp.Show(false);
            });

            this.ResetProgressButton.onClick.AddListener(() =>
            {
                // Progress is reset only if the player confirms the dialog.
                Bootstrap.GetInstance().Panels.DialogBoxView.ShowYesNoDialog(() =>
                {
                    Bootstrap.GetInstance().Game.ResetProgress();
                }, "Are you sure?", "This will delete all of your progress and is irreversable. Are you sure?");
            });

            this.GraphicsLowButton.onClick.AddListener(() =>
            {
                this.GraphicsButtonGroup.Value = 0;
                this.GraphicsHighIndicator.gameObject.SetActive(false);
                this.GraphicsLowIndicator.gameObject.SetActive(true);
            });

            this.GraphicsHighButton.onClick.AddListener(() =>
            {
                this.GraphicsButtonGroup.Value = 1;
                this.GraphicsHighIndicator.gameObject.SetActive(true);
                this.GraphicsLowIndicator.gameObject.SetActive(false);
            });

            // Quality level 0 counts as low and any other level as high. Invoking onClick runs the
            // listeners registered just above, so the group value and indicators start in step
            // with the current quality. The listeners must be added before this call.
            if (QualitySettings.GetQualityLevel() == 0)
            {
                GraphicsLowButton.onClick.Invoke();
            }
            else
            {
                GraphicsHighButton.onClick.Invoke();
            }
        }
        #endregion

        #region MenuTabButtonCallbacks
        public void Save()
        {
            // All tabs are switched on so every control under them is active while the settings
            // are saved, then hidden again.
            EnableAllTabs();
            Bootstrap.GetInstance().Settings.Save();
            DisableAllTabs();

            // The coroutine delays the state transition until the end of this frame.
            StartCoroutine(BackScreenAfterFrame());
        }

        public void Cancel()
        {
            EnableAllTabs();
            // Reloading the stored settings throws away any changes made in the window that were
            // not saved. All tabs are active during the load, as in Save.
            Bootstrap.GetInstance().Settings.Load();
            DisableAllTabs();
            StartCoroutine(BackScreenAfterFrame());
        }

        IEnumerator BackScreenAfterFrame()
        {
            yield return new WaitForEndOfFrame();
            Bootstrap.GetInstance().StateMachine.TransitionBack();
        }

        #endregion

        #region Private
        private void EnableAllTabs()
        {
            foreach (var panel in TabbedPanel.Panels)
            {
                panel.gameObject.SetActive(true);
            }
        }
        private void DisableAllTabs()
        {
            foreach (var panel in TabbedPanel.Panels)
            {
                panel.gameObject.SetActive(false);
            }
            // Hiding every panel and then showing only ActiveIndex brings back the tab the player
            // was on.
            TabbedPanel.ShowPanel(TabbedPanel.ActiveIndex);
        }
        #endregion
    }
}
