/*
 * Holds the bezier points and key zone markers of one note lane, and plays its shake clip. When
 * loop is set, LateUpdate restarts the clip whenever it stops. StopShakeAnimation only clears that
 * flag, so a shake already playing runs to its end. A call with loop false leaves an earlier loop
 * request in place.
 */
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class NotePath : MonoBehaviour {
	
	public LineRenderer lineRenderer;
	public Transform[] bezierPathPoints;
	public Transform enterKey_PreGood;
	public Transform preExcellent;
	public Transform perfect;
	public Transform postExcellent;
	public Transform postGood;
	public Transform exitKey;
	public Transform endPath;
	
	public Animation animationComponent;
	
	static readonly string shakeAnimation = "Shake";
	
	private bool loopAnimation;
	
	public void PlayShakeAnimation(bool loop)
	{
		if (loop)
		{
			loopAnimation = true;
		}
		
		animationComponent.Play(shakeAnimation);
	}
	
	public void StopShakeAnimation()
	{
		loopAnimation = false;
	}
	
	void LateUpdate()
	{
		if (loopAnimation && !animationComponent.isPlaying)
		{
			animationComponent.Play(shakeAnimation);
		}
	}
	
	
}
