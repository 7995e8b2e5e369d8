/*
 * Names ten gesture kinds, valued 0 to 9 in declaration order.
 */
using UnityEngine;

public enum GestureType{
	OneFingerTap,	OneFingerDoubleTap,	OneFingerLongPress,	OneFingerPan,
	TwoFingerPan,	TwoFingerPinch,		TwoFingerTwist,		GestureRecognizerGroup,
	PlacePlanet,	SetVelocity
}
