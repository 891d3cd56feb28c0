/*
 * Stores the target and start vectors for a rotation tween; the constructor tags tweenType as
 * TweenRotation.
 */
using UnityEngine;
using System;

[Serializable]
public class TweenRotationObject : BaseTweenObject {
	public Vector3 tweenValue;

	private Vector3 _startValue;
	
	public TweenRotationObject() {
		tweenType = TweenType.TweenRotation;
	}
	
	public Vector3 startValue {
		get {
			return _startValue;
		}
		set {
			_startValue = value;
		}
	}
}
