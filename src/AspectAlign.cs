/*
 * Adjusts a transform for screen aspect ratios between 4:3 and 16:9, using the camera found by
 * tag. When scaled is set, the scale is blended toward maxScale by how far the aspect has moved
 * from 4:3 toward 16:9. When an edge is chosen, the transform is shifted sideways by the gap
 * between the 4:3 frame's edge and the visible edge. Start runs Align once.
 */
using System;
using UnityEngine;

public class AspectAlign : MonoBehaviour
{
	public enum AlignTypes
	{
		LeftEdge,		// Screenspace tie - 16:9 origo
		RightEdge,	// Screenspace tie - 16:9 opposite corner - origo.y = origo.y
		None
	}
	
	public Transform objectToAlign;
	public bool scaled;
	public AlignTypes screenEdgeAlign = AlignTypes.None;
	
	public string cameraTag = "SpecialCamera";
	
	public Vector3 maxScale = new Vector3(1,1,1);
	
	void Start ()
	{
		if (objectToAlign == null)
		{
			objectToAlign = transform;
		}
		
		Align();
	}
	
	public void Align ()
	{
		if (objectToAlign == null)
		{
			objectToAlign = transform;
		}
		

		if (scaled)
		{
			Camera cam = GameObject.FindWithTag(cameraTag).camera;
			
			float start = 4f/3;
			float end = 16f/9;
			
			float aspect = cam.aspect;
			
			aspect = aspect > end ? end : aspect;
			
			// Get ratio for 1.77 = 1.0, 1.333333 = 0

			float lerp = (aspect - start) / (end - start); //We'll get 1 at 16:9
			
			// Example: aspect 1.5 gives (1.5 - 1.333) / 0.444 ≈ 0.375; an aspect of 4:3 or
			// narrower gives 0 or less, which Vector3.Lerp clamps to no change.
			Vector3 scale = Vector3.Lerp(objectToAlign.localScale, maxScale, lerp);
			
			objectToAlign.localScale = scale;
		}
		
		if (screenEdgeAlign != AlignTypes.None)
		{
			GameObject camObj = GameObject.FindWithTag(cameraTag);
			
			if(camObj == null || camObj.camera == null)
			{
				Debug.LogWarning(String.Format("Camera tagged \"{0}\" cannot be found",cameraTag));
				return;
			}
			
			Camera cam = camObj.camera;
			
			float height = 2*cam.orthographicSize;
			float width = height * Mathf.Clamp(cam.aspect, 0, 16f/9);

			// Should be negative
			float leftEdge = -width / 2;
			float rightEdge = width / 2;
			
			// Needs to be done for the ORIGO align
			height = 2*cam.orthographicSize;
			width = height*(4.0f/3);
			
			float leftOffset = width / 2;
			
			float rightOffset = -width / 2;
			
			// Example: with orthographicSize 5 at 16:9, leftEdge is -8.89 and half the 4:3 width
			// is 6.67, so LeftEdge shifts by -2.22; at 4:3 both offsets are 0.
			leftOffset += leftEdge;
			rightOffset += rightEdge;
			
			if(screenEdgeAlign == AlignTypes.LeftEdge)
			{
				objectToAlign.localPosition += new Vector3(leftOffset,0,0);
			}
			else if(screenEdgeAlign == AlignTypes.RightEdge)
			{
				objectToAlign.localPosition += new Vector3(rightOffset,0,0);
			}
		}
	}
}
