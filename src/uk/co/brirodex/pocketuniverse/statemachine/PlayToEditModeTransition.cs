/*
 * Enters edit mode from play: it pauses time, zooms the heads-up display out of view and stores
 * the camera values that the return to play restores.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class PlayToEditModeTransition : Transition
	{
		public PlayToEditModeTransition()
		{
			
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			
			HeadsUpDisplayView hud = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView;

			bootstrap.Game.Physics.SetTimePaused();

			Sequence seq = DOTween.Sequence().SetUpdate(true);
			RectTransform rect = hud.GetComponent<RectTransform>();
			rect.anchorMin = new Vector2(0f, 0f);
			// The anchors grow from the parent's bounds to (-1,-1)-(2,2), a rectangle three times
			// the parent's size centred on it, which pushes the HUD off-screen. The HUD is hidden
			// once the 1-second tween ends.
			rect.anchorMax = new Vector2(1f, 1f);
			
			Tweener anchorMin = rect.DOAnchorMin(new Vector2(-1f, -1f), 1f).SetUpdate(true);
			Tweener anchorMax = rect.DOAnchorMax(new Vector2(2f, 2f), 1f).SetUpdate(true);
			seq.Append(anchorMax);
			seq.Join(anchorMin);
			seq.SetEase(Ease.OutCirc);
			seq.OnComplete(() => 
			{
				hud.gameObject.SetActive(false);
			});
			seq.Play();

			bootstrap.Game.HeadsUpDisplay.EditModeView.StoreCameraControllerValues();
		}
	}
}
