/*
 * Pins this object's x to the right edge of the main orthographic camera's view at start. Static
 * helpers give both view edges and an aspect-ratio scale factor.
 */
using UnityEngine;

public class EdgeSnap : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Half the view width is orthographicSize × aspect. With size 5 and a 16:9 aspect that is
		// about 8.89, so a camera at x = 0 puts the edge at 8.89.
		float targetPos = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect;
		transform.position = new Vector3(targetPos, transform.position.y, transform.position.z);
	}
	
	public static float LeftEdge
	{
		get
		{
			return Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect;
		}
	}
	
	public static float RightEdge
	{
		get
		{
			return Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect;
		}
	}
	
	public static float ScaleFactorFrom(float originalAspect)
	{
		// Compares the current aspect with the one the layout was made for. At 16:9 against 4:3
		// this gives about 1.33.
		return Camera.main.aspect / originalAspect;
	}
}
