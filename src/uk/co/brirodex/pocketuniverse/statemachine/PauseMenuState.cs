/*
 * Pauses physics time, switches off game input and brings the pause menu panel forward, then lets
 * the panel run its OnEnter; on exit only the panel's OnExit is called.
 */
using uk.co.brirodex.pocketuniverse.panels;
using UnityEngine;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class PauseMenuState : State 
    {
        public override void OnStateEnter()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Game.Physics.SetTimePaused();

            bootstrap.Input.Active = false;

            bootstrap.Panels.ScreenManager.Forward(bootstrap.Panels.PauseMenuView.gameObject);
            bootstrap.Panels.PauseMenuView.OnEnter();
        }

        public override void OnStateExit()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            bootstrap.Panels.PauseMenuView.OnExit();
        }
    }
}
