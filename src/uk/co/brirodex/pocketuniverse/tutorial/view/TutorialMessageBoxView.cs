/*
 * Slides a message box up from below its parent. Awake and ShowMessage park the anchors at y = -1,
 * a full parent height below the bottom edge. ShowMessage then tweens them to y = 0 over
 * EnterAnimationDuration with an OutCirc ease, and HideMessage snaps them back without animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace uk.co.brirodex.pocketuniverse.tutorial.view
{
    /// <summary>
    /// The Tutorial message box for all stages of the tutorial.
    /// </summary>
    public class TutorialMessageBoxView : MonoBehaviour
    {
        public Text MessageText;
        public Text TitleText;
        public GameObject TitleContainer;

        public float EnterAnimationDuration = 1f;
        public float ExitAnimationDuration = 1f;

        private Sequence sequence;
        private RectTransform rect;

        private bool isVisible;

        public TutorialMessageBoxView()
        {
        }

        void Awake()
        {
            this.rect = this.GetComponent<RectTransform>();
            this.isVisible = false;

            this.rect.anchorMin = new Vector2(0f, -1f);
            this.rect.anchorMax = new Vector2(1f, -1f);
        }

        public void ShowMessage(string message, string title = null)
        {
            // A slide still in progress is jumped to its end first, so two sequences never drive
            // the anchors at once.
            if(this.sequence != null && !this.sequence.IsComplete())
            {
                this.sequence.Complete(true);
            }

            if(this.isVisible)
            {
                // HideMessage only resets the anchors; isVisible stays true until the next show.
                this.HideMessage();
            }
            this.isVisible = true;

            this.rect.anchorMin = new Vector2(0f, -1f);
            this.rect.anchorMax = new Vector2(1f, -1f);

            this.sequence = DOTween.Sequence().SetUpdate(true);
            // A null title hides the title container; an empty string still shows it.
            this.TitleContainer.SetActive(title != null);
            if(title != null)
            {
                this.TitleText.text = title;
            }
            this.MessageText.text = message;

            Tweener tweenMin = this.rect.DOAnchorMin(new Vector2(0f, 0f), this.EnterAnimationDuration).SetUpdate(true);
            Tweener tweenMax = this.rect.DOAnchorMax(new Vector2(1f, 0f), this.EnterAnimationDuration).SetUpdate(true);

            this.sequence.Append(tweenMin);
            this.sequence.Join(tweenMax);
            // The ease is set on the whole sequence, covering both joined anchor tweens.
            this.sequence.SetEase(Ease.OutCirc);
        }

        public void HideMessage()
        {
            this.rect.anchorMin = new Vector2(0f, -1f);
            this.rect.anchorMax = new Vector2(1f, -1f);
        }
    }
}
