/*
 * Two output scales: Linear, which is 0 and the default, and Logarithmic.
 */
using UnityEngine;

public enum SgtOutputMode
{
	Linear,
	Logarithmic
}
