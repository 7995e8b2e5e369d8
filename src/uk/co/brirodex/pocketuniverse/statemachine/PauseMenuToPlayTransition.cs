/*
 * Resuming from pause closes the pause screen and restores the saved time speed.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class PauseMenuToPlayTransition : Transition
	{

		public PauseMenuToPlayTransition()
		{
			
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();

			bootstrap.Panels.ScreenManager.Exit();
			bootstrap.Game.Physics.ResumeSavedTimeSpeed();
		}
	}
}
