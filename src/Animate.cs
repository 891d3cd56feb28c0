/*
 * The Animation2D component. FloatDelegates holds one easing function per Ease value, in enum
 * order; each takes (time, start, change, duration).
 */
using System;
using UnityEngine;

public class Animate : MonoBehaviour
{
	private static Animate instance;

	public static Animate Instance
	{
		get
		{
			return instance;
		}
	}

	public static readonly EaseFloat[] FloatDelegates = new EaseFloat[]
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutSine,
		EaseOutElastic
	};

	void Awake()
	{
		instance = this;
	}

	private static float Linear(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}

	private static float EaseInQuad(float t, float b, float c, float d)
	{
		// t becomes the elapsed fraction; at half the duration the value is b plus a quarter of c.
		t /= d;
		return c * t * t + b;
	}

	private static float EaseOutQuad(float t, float b, float c, float d)
	{
		t /= d;
		// Equals c(2t - t²) + b: at half the duration it has covered three quarters of c.
		return -c * t * (t - 2) + b;
	}

	private static float EaseInOutSine(float t, float b, float c, float d)
	{
		return -c / 2 * ((float)Math.Cos(Math.PI * t / d) - 1) + b;
	}

	/// <summary>
	/// Example with b 0, c 1, d 1: p is 0.3, s 0.075, and at t 0.5 the result is 1 + 0.5/32, about
	/// 1.016, just past the end value.
	/// </summary>
	private static float EaseOutElastic(float t, float b, float c, float d)
	{
		if (t <= 0)
			return b;
		t /= d;
		if (t >= 1)
			return b + c;
		float p = d * 0.3f;
		float s = p / 4;
		return c * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b;
	}
}
