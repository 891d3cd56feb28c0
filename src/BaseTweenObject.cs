/*
 * Common part of the tween objects: which kind of tween the object describes.
 */
using System;

[Serializable]
public class BaseTweenObject
{
	public TweenType tweenType;
}
