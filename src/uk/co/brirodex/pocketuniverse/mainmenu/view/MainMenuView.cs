/*
 * Wires the main menu buttons to state machine transitions and plays a short daily reward banner.
 * Initialize is guarded so it runs once, whether it is reached from Awake or from ShowDailyReward,
 * which may be called first. The banner sequence slides this panel up and starts the reward
 * particles when it arrives, holds, then slides back and hides them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.panels;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.statemachine;

namespace uk.co.brirodex.pocketuniverse.mainmenu.view
{
    /**
     * This class controls the main menu buttons.
     */
    public class MainMenuView : MonoBehaviour
    {
        public Button NewGameButton;
        public Button LoadGameButton;
        public Button SettingsButton;
        public Button AchievementsButton;
        public Button TutorialButton;
        public Text DailyUnlockDescriptionText;
        public RawImage DailyUnlockImage;
        public ParticleSystem DailyUnlockParticles;

        public Button CreditsButton;
        public Button MoreGamesButton;
        
        private string defaultText;
        
        private bool initialized;
        
        public bool IsFirstLaunch { get; set; }
        
        void Awake()
        {
            Initialize();
        }
        
        /// <summary>
        /// ShowDailyReward can arrive before Awake, because Awake runs only once the object is
        /// first active, so both call this; the flag stops the listeners from being added twice.
        /// </summary>
        private void Initialize()
        {
            if(initialized)
            {
                return;
            }
            initialized = true;
            
            NewGameButton.onClick.AddListener(() =>
                {
                    // IsFirstLaunch is set through MainMenuController.OnFirstLaunch; while it is
                    // true, New Game opens the tutorial instead of the setup screen.
                    if(IsFirstLaunch)
                    {
                        Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.Tutorial);
                    }
                    else
                    {
                        Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.NewGameSetup);
                    }
                });
            
            LoadGameButton.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.LoadGameMenu);
                });
            
            SettingsButton.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.SettingsMenu);
                });
            
            AchievementsButton.onClick.AddListener(() =>
                {
                    Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.AchievementsMenu);
                });

            CreditsButton.onClick.AddListener(() =>
                {
                    // Credits open as a panel through the screen manager rather than as a state
                    // machine transition.
                    Bootstrap.GetInstance().Panels.ScreenManager.Forward(Bootstrap.GetInstance().Panels.CreditsView.gameObject);
                });

            TutorialButton.onClick.AddListener(() =>
              {
                  Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.Tutorial);
              });

            MoreGamesButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.MoreGames);
            });

            // Captured once so that a later reward shown without text can restore the original
            // description.
            defaultText = DailyUnlockDescriptionText.text;
        }

        public void ShowDailyReward(Texture2D sprite, string text = null)
        {
            Initialize();     
            DailyUnlockImage.texture = sprite;
            if(text != null)
            {
                DailyUnlockDescriptionText.text = text;
            }
            else
            {
                DailyUnlockDescriptionText.text = defaultText;
            }
            // The coroutine runs on Bootstrap, so it does not depend on this menu object being
            // active.
            Bootstrap.GetInstance().StartCoroutine(ShowDailyRewardSequence());
        }
        
        private IEnumerator ShowDailyRewardSequence()
        {
            // The waits use scaled time while both tweens ignore Time.timeScale. At the default
            // scale the panel starts moving 1.5 s in, starts back 2 s after that, and is home at
            // about 4 s.
            yield return new WaitForSeconds(1.5f);
            RectTransform rect = GetComponent<RectTransform>();
            // The third argument snaps the anchored position to whole pixels during the tween.
            Tweener anim = rect.DOAnchorPos(new Vector2(0, 400), 0.5f, true).SetUpdate(true);
            anim.Play();
            anim.OnComplete(() =>
                {
                    DailyUnlockParticles.gameObject.SetActive(true);
                    DailyUnlockParticles.Play();
                });
            yield return new WaitForSeconds(2.0f);
            anim = rect.DOAnchorPos(new Vector2(0, 0), 0.5f, true).SetUpdate(true);
            anim.Play();
            anim.OnComplete(() =>
                {
                    DailyUnlockParticles.gameObject.SetActive(false);
                });
        }
    }
}
