/*
 * Moving from the tutorial into play reuses the shared new-game setup coroutine, which resets the
 * universe and shows the loading view.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class TutorialToPlayTransition : Transition
	{
		public TutorialToPlayTransition()
		{
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.StartCoroutine(NewGameSetupToPlayTransition.GameSetupSequence());
		}
	}
}
