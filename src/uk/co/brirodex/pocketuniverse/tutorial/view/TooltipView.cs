/*
 * Fades the tutorial tooltip in and, after 3 s of real time, fades in its tap-to-continue hint.
 * Initialize shows the box and starts the timer that Update advances; Hide only clears the
 * CanvasGroup alpha. A CanvasGroup must sit on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace uk.co.brirodex.pocketuniverse.tutorial.view
{
    /// <summary>
    /// The Tutorial message box for all stages of the tutorial.
    /// </summary>
    public class TooltipView : MonoBehaviour
    {
        public Text MessageText;
        public Text TapToContinue;

        private float timeSinceTimerStart;
        private bool timerStarted;

        public TooltipView()
        {
        }

        public void Initialize()
        {
            this.gameObject.SetActive(true);
            var canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1f, 0.5f).SetUpdate(true);

            // The hint starts transparent; Update fades it in once the timer passes 3 s.
            this.TapToContinue.color = this.TapToContinue.color.SetA(0f);
            this.timeSinceTimerStart = 0f;
            this.timerStarted = true;
        }

        public void Hide()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            // The object stays active and the timer keeps running, so a pending hint fade can
            // still start.
            canvasGroup.alpha = 0f;
        }

        private void Update()
        {
            if (!this.timerStarted)
            {
                return;
            }

            this.timeSinceTimerStart += Time.unscaledDeltaTime;
            if (this.timeSinceTimerStart > 3f)
            {
                // The timer stops before the fade, so the hint fades in once per Initialize.
                this.timerStarted = false;
                this.TapToContinue.DOFade(1f, 1f).SetUpdate(true);
            }
        }
    }
}
