/*
 * Holds Inspector-assigned references to the body and UI prefab containers and to the three ray
 * visualizer GameObjects.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.resources.prefabs;

namespace uk.co.brirodex.pocketuniverse.resources
{
	public class PrefabsContainer : MonoBehaviour
	{
		public BodyPrefabsContainer BodyPrefabs;
		public UIPrefabsContainer UIPrefabs;

		public GameObject LaserVisualizer;
		public GameObject HeatRayVisualizer;
		public GameObject ColdRayVisualizer;
	}
}
