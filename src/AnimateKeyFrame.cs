/*
 * Delegate types for easing functions that turn elapsed time, a start value, an end value and a
 * duration into an interpolated float or Vector3.
 */
using UnityEngine;

[AddComponentMenu("Animation2D/Animate")]
public delegate float EaseFloat(float time, float valueStart, float valueEnd, float duration);

public delegate Vector3 EaseVector3(float time, Vector3 valueStart, Vector3 valueEnd, float duration);
