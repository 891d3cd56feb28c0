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
			
			float camScale = cam.aspect;
			
			camScale = camScale > end ? end : camScale;
			
			// Get ratio for 1.77 = 1.0, 1.333333 = 0

			float lerp = (camScale - start) / (end - start); //We'll get 1 at 16:9
			
			Vector3 align = Vector3.Lerp(objectToAlign.localScale, maxScale, lerp);
			
			objectToAlign.localScale = align;
		}
		
		if (screenEdgeAlign != AlignTypes.None)
		{
			GameObject camObj = GameObject.FindWithTag(cameraTag);
			
			if(camObj == null || camObj.camera == null)
			{
				Debug.LogWarning(String.Format("Camera tagged \"{0}\" cannot be found",cameraTag));
				return;
			}
			
			Camera align = camObj.camera;
			
			float wSize2 = 2*align.orthographicSize;
			float hSize2 = wSize2 * Mathf.Clamp(align.aspect, 0, 16f/9);

			// Should be negative
			float xBound = -hSize2 / 2;
			float xBound2 = hSize2 / 2;
			
			// Needs to be done for the ORIGO align
			wSize2 = 2*align.orthographicSize;
			hSize2 = wSize2*(4.0f/3);
			
			float m = hSize2 / 2;
			
			float yBound = -hSize2 / 2;
			
			m += xBound;
			yBound += xBound2;
			
			if(screenEdgeAlign == AlignTypes.LeftEdge)
			{
				objectToAlign.localPosition += new Vector3(m,0,0);
			}
			else if(screenEdgeAlign == AlignTypes.RightEdge)
			{
				objectToAlign.localPosition += new Vector3(yBound,0,0);
			}
		}
	}
}
