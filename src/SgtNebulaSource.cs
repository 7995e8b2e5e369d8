/*
 * Picks one colour channel, or the RGB average, minimum or maximum; None is 0.
 */
using UnityEngine;

public enum SgtNebulaSource
{
	None,
	Red,
	Green,
	Blue,
	Alpha,
	AverageRgb,
	MinRgb,
	MaxRgb
}
