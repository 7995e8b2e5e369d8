/*
 * Picks Grid or Custom layout; Grid is 0, so it is the default.
 */
using UnityEngine;

public enum SgtStarfieldLayoutType
{
	Grid,
	Custom
}
