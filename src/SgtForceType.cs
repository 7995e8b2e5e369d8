/*
 * Two options named like Unity's Rigidbody AddForce and AddForceAtPosition methods.
 */
using UnityEngine;

public enum SgtForceType
{
	AddForce,
	AddForceAtPosition
}
