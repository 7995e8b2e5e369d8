/*
 * Spins its GameObject every frame about Axis in RotationSpace, by
 * 2π·deltaTime·RevolutionsPerMinute scaled per axis component; a zero Axis falls back to the
 * transform's up direction at Awake.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
public class BodySpin : MonoBehaviour{
	private const float PI2 = 2.0f * Mathf.PI;
	public float RevolutionsPerMinute;
	
	public Vector3 Axis;

	public Space RotationSpace;
	
	#region  private void Awake()
	private void Awake()
	{
		if (Axis == Vector3.zero)
		{
			Axis = transform.up;
		}
	}
	#endregion
	#region  private void Update()
	private void Update()
	{
		float radians = PI2 * Time.deltaTime * RevolutionsPerMinute;

		Vector3 axis = Axis * radians;
		transform.Rotate(axis.x, axis.y, axis.z, RotationSpace);
	}
	#endregion
}
}
