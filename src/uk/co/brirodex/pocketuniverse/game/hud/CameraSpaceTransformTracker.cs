/*
 * Tags a preview container with the body prefab it shows, so ReorderBodies can find that prefab's
 * place in the ordered list.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;

namespace uk.co.brirodex.pocketuniverse.game.hud {
    public class CameraSpaceTransformTracker : MonoBehaviour {
        public SimpleBodyPrefab Prefab;
    }
}
