/*
 * Scrolls a Text that is wider than this RectTransform. A DOTween sequence waits, slides the text
 * left until its right edge meets this rect's right edge, waits again and eases it back; on
 * completion it calls Init, which rebuilds the sequence and plays it again. Awake and SetText wait
 * for the end of a frame to size the text rect to its preferred width, and for the end of another
 * to build the tween from that width. All tweens run on unscaled time.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollingText : MonoBehaviour
    {
        /// <summary>
        /// Duration scales with text width: at Speed 1, text 800 units wide takes 2 s to slide and
        /// 0.5 s to return; a larger Speed is slower.
        /// </summary>
        private const float SecondsPerUnitWidth = 0.0025f;

        public Text Text;
        public float Speed = 1f;
        public float DelayAtStart = 3f;
        public float DelayAtEnd = 1f;
        private Sequence sequence;

        public bool Scrolling
        {
            get { return scrolling; }
            set
            {
                scrolling = value;
                Init();
            }
        }

        private RectTransform rect;
        private RectTransform textRect;
        private float initialX;
        private bool scrolling = true;
        private bool overflow = true;

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
            textRect = Text.GetComponent<RectTransform>();
            initialX = textRect.anchoredPosition.x;
            StartCoroutine(ResizeAfterFrame());
        }

        public void Init()
        {
            SetUpTween();
            if (Scrolling && overflow)
            {
                sequence.Play();
            }
        }

        public IEnumerator InitAfterFrame()
        {
            yield return new WaitForEndOfFrame();
            Init();
        }

        public IEnumerator ResizeAfterFrame()
        {
            yield return new WaitForEndOfFrame();
            ResizeTextRect();
            StartCoroutine(InitAfterFrame());
        }

        public void SetText(string text)
        {
            // Completing the running sequence ends on its return tween, so the text is back at its
            // starting x.
            sequence?.Complete();
            Text.text = text;
            // Coroutines cannot start on an inactive object, so the resize is skipped there.
            if (gameObject.activeInHierarchy)
            {
                textRect.offsetMax = new Vector2(
                    ((RectTransform)textRect.parent).rect.width,
                    textRect.offsetMax.y);
                StartCoroutine(ResizeAfterFrame());
            }
        }

        private void ResizeTextRect()
        {
            var width = LayoutUtility.GetPreferredWidth(textRect);
            textRect.offsetMax = new Vector2(width, textRect.offsetMax.y);
        }

        private void SetUpTween()
        {
            // Text that fits needs no tween. Overflow stays false while it fits, so Init will not
            // play any sequence built earlier.
            if (textRect.rect.width <= rect.rect.width)
            {
                overflow = false;
                return;
            }
            overflow = true;

            if (sequence != null)
            {
                sequence.Complete();
            }
            sequence = DOTween.Sequence().SetUpdate(true);
            // Moves the text left by its overflow: text 800 wide in a 500 rect, starting from x 0,
            // ends at -300.
            float x = initialX - (textRect.rect.width - rect.rect.width);
            Vector2 newAnchoredPos = new Vector2(x, textRect.anchoredPosition.y);
            float dur = Speed * SecondsPerUnitWidth * textRect.rect.width;
            
            var translateTween = textRect.DOAnchorPos(newAnchoredPos, dur).SetUpdate(true).SetEase(Ease.Linear);
            var restoreTween = textRect.DOAnchorPos(new Vector2(initialX, textRect.anchoredPosition.y), dur * 0.25f).SetUpdate(true).SetEase(Ease.OutQuad);

            sequence.AppendInterval(DelayAtStart);
            sequence.Append(translateTween);
            sequence.AppendInterval(DelayAtEnd);
            sequence.Append(restoreTween);
            sequence.OnComplete(Init);
        }
    }
}
