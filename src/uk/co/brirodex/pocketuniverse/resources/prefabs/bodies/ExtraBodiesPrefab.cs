/*
 * Spawns whatever extra body is currently selected in the HUD by cloning its prefab, and copies
 * none of this prefab's modifier settings onto it; Generate delivers the clone to the callback
 * synchronously.
 */
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class ExtraBodiesPrefab : SimpleBodyPrefab
	{
		public override void Generate(UnityAction<SimpleBody> callback)
        {
            callback.Invoke(GenerateImmediately());
        }

		public override SimpleBody GenerateImmediately()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            GameController gameController = bootstrap.Game;

            GameObject newBody = Object.Instantiate(gameController.HeadsUpDisplay.BodySelectionView.ExtraBodiesView.Selected.Prefab);

            // Returns null if the selected prefab has no SimpleBody component.
            return newBody.GetComponent<SimpleBody>();
        }
    }
}
