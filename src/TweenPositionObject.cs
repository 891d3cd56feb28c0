/*
 * Stores the target and start vectors for a position tween; the constructor tags tweenType as
 * TweenPosition.
 */
using UnityEngine;
using System;

[Serializable]
public class TweenPositionObject : BaseTweenObject {
	public Vector3 tweenValue;

	private Vector3 _startValue;
	
	public TweenPositionObject() {
		tweenType = TweenType.TweenPosition;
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
