/*
 * Shows the edit-mode side panel for the body being edited and turns off that body's trail while
 * editing. On exit it hides the panel and turns the trail back on, cleared, only if trails are
 * enabled in settings. Player input is switched off on entry and is not switched back on here.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.brirodex.pocketuniverse;
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class EditModeState : State
    {
        public override void OnStateEnter()
        {
            DOTween.CompleteAll(true);

            Bootstrap bootstrap = Bootstrap.GetInstance();

            bootstrap.Input.Active = false;
            bootstrap.Game.HeadsUpDisplay.EditModeView.gameObject.SetActive(true);

            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            RectTransform rect = bootstrap.Game.HeadsUpDisplay.EditModeView.SidePanelRect;
            // The anchors start one panel height below the parent (y from -1 to 0) and are tweened
            // to span y 0 to 1 over one second.
            rect.anchorMin = new Vector2(0, -1);
            rect.anchorMax = new Vector2(0, 0);

            Tween minTween = rect.DOAnchorMin(new Vector2(0, 0), 1);
            Tween maxTween = rect.DOAnchorMax(new Vector2(0, 1), 1);

            // The slide starts one second after entry, and the sequence runs on unscaled time.
            sequence.SetDelay(1f);
            sequence.Append(minTween);
            sequence.Join(maxTween);
            sequence.SetEase(Ease.OutQuart);
            sequence.Play();

            bootstrap.Game.HeadsUpDisplay.EditModeView.EditBody(bootstrap.Game.BodyController.EditingBody);

            SimpleBody editingBody = Bootstrap.GetInstance().Game.BodyController.EditingBody;
            // With no body being edited, no trail is touched.
            if (editingBody != null)
            {
                BodyTrail trail = editingBody.GetComponent<BodyTrail>();
                if (trail != null)
                {
                    trail.Trail.enabled = false;
                }
            }
        }

        public override void OnStateExit()
        {
            // Completes earlier tweens with their callbacks, so the entry slide is finished before
            // the anchors are reset.
            DOTween.CompleteAll(true);

            Bootstrap bootstrap = Bootstrap.GetInstance();

            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            RectTransform rect = bootstrap.Game.HeadsUpDisplay.EditModeView.SidePanelRect;
            rect.anchorMin = new Vector2(0, -1);
            rect.anchorMax = new Vector2(0, 0);

            Tween minTween = rect.DOAnchorMin(new Vector2(0, 0), 1);
            Tween maxTween = rect.DOAnchorMax(new Vector2(0, 1), 1);

            sequence.Append(minTween);
            sequence.Join(maxTween);
            sequence.SetEase(Ease.OutQuart);
            sequence.OnComplete(() =>
            {
                bootstrap.Game.HeadsUpDisplay.EditModeView.gameObject.SetActive(false);
            });
            sequence.Play();

            bootstrap.Game.HeadsUpDisplay.EditModeView.gameObject.SetActive(false);

            SimpleBody editingBody = Bootstrap.GetInstance().Game.BodyController.EditingBody;
            // Trails come back only when the setting allows them; Clear empties the trail so it
            // restarts from the body's current position.
            if (editingBody != null && bootstrap.Settings.TrailsEnabled)
            {
                BodyTrail trail = editingBody.GetComponent<BodyTrail>();
                if (trail != null)
                {
                    trail.Trail.enabled = true;
                    trail.Trail.Clear();
                }
            }
        }
    }
}
