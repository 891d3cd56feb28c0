/*
 * Penner-style tweening: t is the elapsed time, b the start value, c the change (not the end
 * value) and d the duration. Fading 1 to 0 therefore passes b 1 and c -1.
 */
using UnityEngine;

public static class Equations
{
	public static float ChangeFloat(float t, float b, float c, float d, Ease ease)
	{
		return Animate.FloatDelegates[(int)ease](t, b, c, d);
	}

	public static Vector3 ChangeVector(float t, Vector3 b, Vector3 c, float d, Ease ease)
	{
		EaseFloat easeFloat = Animate.FloatDelegates[(int)ease];
		return new Vector3(easeFloat(t, b.x, c.x, d), easeFloat(t, b.y, c.y, d), easeFloat(t, b.z, c.z, d));
	}
}
