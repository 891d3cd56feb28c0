/*
 * Stores the target and start alpha for an alpha tween; the constructor tags tweenType as
 * TweenAlpha.
 */
using UnityEngine;
using System;

[Serializable]
public class TweenAlphaObject : BaseTweenObject {
	public float tweenValue;

	private float _startValue;
	
	public TweenAlphaObject() {
		tweenType = TweenType.TweenAlpha;
	}
	
	public float startValue {
		get {
			return _startValue;
		}
		set {
			_startValue = value;
		}
	}
}
