/*
 * The explicit values equal Unity's built-in render queue numbers, so casting to int gives the
 * queue directly.
 */
using UnityEngine;

public enum SgtRenderQueue
{
	Background = 1000,
	Geometry   = 2000,
	AlphaTest  = 2450,
	Transparent = 3000,
	Overlay    = 4000
}
