/*
 * Returns from edit mode to play: it finishes pending tweens, brings the heads-up display back
 * with a 1-second zoom-in, then restores the camera and time speed saved on entering edit mode and
 * clears the edited body.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class EditModeToPlayTransition : Transition
	{
		public EditModeToPlayTransition()
		{
			
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			// Every running tween is completed with its callbacks first, so the edit-mode entry
			// sequence, whose completion hides the HUD, cannot fire after the HUD is reactivated
			// below.
			DOTween.CompleteAll(true);

			bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.gameObject.SetActive(true);
			HeadsUpDisplayView hud = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView;

			Sequence seq = DOTween.Sequence().SetUpdate(true);
			RectTransform rect = hud.GetComponent<RectTransform>();
			rect.anchorMin = new Vector2(-1f, -1f);
			rect.anchorMax = new Vector2(2f, 2f);
			
			Tweener anchorMin = rect.DOAnchorMin(new Vector2(0f, 0f), 1f).SetUpdate(true);
			Tweener anchorMax = rect.DOAnchorMax(new Vector2(1f, 1f), 1f).SetUpdate(true);
			seq.Append(anchorMax);
			seq.Join(anchorMin);
			seq.SetEase(Ease.OutCirc);
			seq.Play();
			
			bootstrap.Game.HeadsUpDisplay.EditModeView.RestoreCameraControllerValues();
			bootstrap.Game.Physics.ResumeSavedTimeSpeed();
			
			bootstrap.Game.BodyController.EditingBody = null;

			bootstrap.Progress.CheckWormHoleUnlock();
		}
	}
}
