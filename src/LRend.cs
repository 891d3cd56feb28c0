/*
 * Drops copies of a template object along the path of this transform once StartLine has recorded a
 * start point. Each copy is placed at the previous anchor and turned to face a target, forming a
 * trail of segments.
 */
using UnityEngine;

public class LRend : MonoBehaviour {
	Transform thisTransform;
	public Transform lookAtObj;
	int currentIndex;
	Vector3 posZero = Vector3.one;
	public GameObject example;
	public GameObject lineSegmentContainer;

	public void StartLine()
	{
		thisTransform = transform;
		posZero = transform.position;
	}
	
	void AddSegment(int index, Vector3 position)
	{
		if (index == 0)
		{
			position = posZero;
		}
		
		GameObject go = (GameObject)Instantiate (example);
		go.transform.parent = lineSegmentContainer.transform;
		go.transform.position = position;
		currentIndex++;
		go.transform.LookAt (lookAtObj);
	}
	
	void Update()
	{
		// Until StartLine runs, no segments are made.
		if (thisTransform == null)
			return;

		float dist = Vector3.Distance (posZero, thisTransform.position);
		
		// A segment is spawned only after 0.03 units of travel, and it goes at the old anchor
		// before the anchor moves to the current position.
		if (dist >= 0.03f)
		{
			AddSegment (currentIndex, posZero);
			posZero = thisTransform.position;
			currentIndex++;
		}
	}
}
