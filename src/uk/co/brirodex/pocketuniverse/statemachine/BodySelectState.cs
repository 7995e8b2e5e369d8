/*
 * Slides the body selection panel in and the heads-up display out while physics time is paused,
 * and reverses both on exit. Each method first completes any running DOTween tweens with their
 * callbacks. It then makes both panels active, puts them at known start positions, and plays one
 * sequence in which the two anchored-position tweens run side by side for Duration seconds.
 * Offsets scale with the screen's width-to-height ratio over 4:3, and the sequences run on
 * unscaled time, so they still move while time is paused.
 */
using DG.Tweening;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using UnityEngine;
using uk.co.brirodex.pocketuniverse;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class BodySelectState : State
    {
        public const float Duration = 1f;

        public override void OnStateEnter()
        { 
            // Finishing earlier tweens first, callbacks included, keeps a half-played exit
            // sequence from later deactivating the panel this entry has just shown.
            DOTween.CompleteAll(true);

            Bootstrap bootstrap = Bootstrap.GetInstance();
            HeadsUpDisplayView hud = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView;
            BodySelectionView bodySelect = bootstrap.Game.HeadsUpDisplay.BodySelectionView;

            bootstrap.Game.Physics.SetTimePaused();

            // For a 1920×1080 screen, 1920/1080 ≈ 1.778, and dividing by 1.3333334 gives ≈ 1.333,
            // so the off-screen offset is 2048 × 1.333 ≈ 2731 units.
            float aspectRatio = (float)Screen.width / Screen.height / 1.3333334f;

            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            var bodySelectRect = bodySelect.GetComponent<RectTransform>();
            var hudRect = hud.GetComponent<RectTransform>();

            bodySelect.gameObject.SetActive(true);
            hud.gameObject.SetActive(true);
            bodySelectRect.anchoredPosition = Vector2.left * 2048 * aspectRatio;
            hudRect.anchoredPosition = Vector2.zero;

            // Refreshes the panel for whatever the scroller currently has selected before the
            // panel slides in.
            bodySelect.OnSelectedObjectChanged(bodySelect.BodySelectionScroller.GetSelectedObject());

            var bodySelectTween = bodySelectRect.DOAnchorPos(Vector2.zero, Duration).SetUpdate(true);
            var hudTween = hudRect.DOAnchorPos(Vector2.right * 2048 * aspectRatio, Duration).SetUpdate(true);

            sequence.Append(bodySelectTween);
            sequence.Join(hudTween);
            sequence.OnComplete(() =>
            {
                bodySelect.gameObject.SetActive(true);
                hud.gameObject.SetActive(false);
                // After the slide, the HUD is hidden and the game camera is disabled; OnStateExit
                // turns the camera back on before animating.
                bootstrap.Game.Camera.enabled = false;
            });

            sequence.SetEase(Ease.OutQuart);
            sequence.Play();
        }

        public override void OnStateExit()
        {
            DOTween.CompleteAll(true);

            Bootstrap bootstrap = Bootstrap.GetInstance();
            HeadsUpDisplayView hud = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView;
            BodySelectionView bodySelect = bootstrap.Game.HeadsUpDisplay.BodySelectionView;
            bootstrap.Game.Camera.enabled = true;

            Ease ease = Ease.OutQuart;
            float aspectRatio = (float)Screen.width / Screen.height / 1.3333334f;

            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            var bodySelectRect = bodySelect.GetComponent<RectTransform>();
            var hudRect = hud.GetComponent<RectTransform>();

            bodySelect.gameObject.SetActive(true);
            hud.gameObject.SetActive(true);
            bodySelectRect.anchoredPosition = Vector2.zero;
            hudRect.anchoredPosition = Vector2.right * 2048 * aspectRatio;

            var bodySelectTween = bodySelectRect.DOAnchorPos(Vector2.left * 2048 * aspectRatio, Duration).SetUpdate(true);
            var hudTween = hudRect.DOAnchorPos(Vector2.zero, Duration).SetUpdate(true);

            sequence.Append(bodySelectTween);
            sequence.Join(hudTween);
            sequence.OnComplete(() =>
            {
                bodySelect.gameObject.SetActive(false);
                hud.gameObject.SetActive(true);
            });
            sequence.SetEase(ease);
            sequence.Play();

            // Time resumes right away, while the slide back is still playing.
            bootstrap.Game.Physics.ResumeSavedTimeSpeed();
        }
    }
}
