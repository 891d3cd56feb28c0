/*
 * Property that a tween animates: position, rotation or alpha, with TweenPosition as the zero
 * default.
 */
using UnityEngine;

public enum TweenType
{
	TweenPosition,
	TweenRotation,
	TweenAlpha
}
