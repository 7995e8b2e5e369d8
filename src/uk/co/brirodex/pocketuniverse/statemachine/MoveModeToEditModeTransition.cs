using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class MoveModeToEditModeTransition : Transition
	{
		public MoveModeToEditModeTransition()
		{
			
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			// Uses the body chosen for editing, so EditingBody must already be set when this runs.
			bootstrap.Game.HeadsUpDisplay.EditModeView.RepositionCameraOnBody(bootstrap.Game.BodyController.EditingBody);
		}
	}
}
