/*
 * Hooks up the tutorial buttons on Awake: Next advances the tutorial held by the Bootstrap
 * instance, and Skip marks that tutorial as skipping and then ends it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.tutorial.view
{
    public class TutorialView : MonoBehaviour
    {
        public Button SkipButton;
        public GameObject SkipButtonContainer;
        public Button NextButton;
        public TutorialMessageBoxView MessageBox;
        
        public Text TapToContinue;

        public GameObject RenderTexureContainer;

        void Awake()
        {
            NextButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().Tutorial.NextStep();
            });
            
            SkipButton.onClick.AddListener(() =>
            {
                // The flag is set before EndTutorial runs, so it is already true during that call.
                Bootstrap.GetInstance().Tutorial.IsSkippingTutorial = true;
                Bootstrap.GetInstance().Tutorial.EndTutorial();
            });        
        }
        
    }
}
