/*
 * Each frame passes the parent's world position to the trail material, so Parent must be assigned
 * before Update runs.
 */
using UnityEngine;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class SatelliteHandler : MonoBehaviour
	{
		public Transform Parent;
	
		private TrailRenderer trail;
	
		private void Awake()
		{
			trail = GetComponent<TrailRenderer>();
		}
	
		private void Update()
		{
			trail.material.SetVector("_ParentPosition", Parent.position);
		}
	}
}
