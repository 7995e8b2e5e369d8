/*
 * Starts the shared new-game setup coroutine, which runs up to its first yield before this method
 * asks the IO layer to load the saved universe into the active game model.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.game;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class LoadGameMenuToPlayTransition : Transition
	{

		public LoadGameMenuToPlayTransition()
		{
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			
			bootstrap.StartCoroutine(NewGameSetupToPlayTransition.GameSetupSequence());
			bootstrap.IO.LoadUniverse(bootstrap.Game.ActiveGameModel);
		}
	}
}
