using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.physics
{
	public struct PocketUniverseOctreeResult
	{
		public Vector3 Force;
		public float Heat;

		public PocketUniverseOctreeResult(Vector3 force, float heat) {
			Force = force;
			Heat = heat;
		}
	}
	
	/// <summary>
	/// Stores mass- and temperature-weighted aggregates of the bodies registered under a node.
	/// After a clear, the next registration overwrites the values instead of blending them.
	/// </summary>
	public class PocketUniverseOctreeData : OctreeNodeData
	{
		public Vector3 CenterOfMass = new Vector3();
		public float Mass = 0;
		public Vector3 CenterOfHeat = new Vector3();
		public float Heat = 0;

		private bool cleared;

		public override void OnClear() {
			cleared = true;
		}

		public override void OnElementRegistered(IOctreeElement element) {
			SimpleBody body = (SimpleBody) element;
			if(cleared) {
				CenterOfMass = body.Position;
				Mass = body.Mass;
				CenterOfHeat = body.Position;
				Heat = body.Temperature;
				cleared = false;
			} else {
				// To keep a running mass-weighted mean, the old sum is rebuilt by multiplying by
				// the old mass, the new body is added, and the total is divided by the new mass.
				// Bodies of mass 1 at x=0 and mass 3 at x=4 give a centre at x=3.
				CenterOfMass *= Mass;
				CenterOfMass += body.Position * body.Mass;
				Mass += body.Mass;
				CenterOfMass *= 1/Mass;
				
				// The centre of heat is weighted by mass times temperature: the old sum is rebuilt
				// from the old mass and Heat, and divided by the new ones. With no heat to weigh
				// (bodies at 0 degrees), it is the centre of mass.
				CenterOfHeat *= (Mass - body.Mass) * Heat;
				CenterOfHeat += body.Position * (body.Mass * body.Temperature);
				// The blend weight is the smaller mass over the larger one.
				Heat = Mathf.Lerp(Heat, body.Temperature, body.Mass > Mass ? 1 - Mass / body.Mass : body.Mass / Mass);
				CenterOfHeat = Mass * Heat == 0 ? CenterOfMass : CenterOfHeat / (Mass * Heat);
			}
		}
	}
}
