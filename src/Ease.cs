/*
 * Easing curves; the order matches Animate.FloatDelegates.
 */
public enum Ease
{
	Linear,
	EaseInQuad,
	EaseOutQuad,
	EaseInOutSine,
	EaseOutElastic
}
