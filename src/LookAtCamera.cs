using UnityEngine;

public class LookAtCamera : MonoBehaviour 
{
	public Transform[] objectArray;
	
	public Transform cam;
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < objectArray.Length; i++)
		{
			objectArray[i].rotation = cam.transform.rotation;
		}
	}
}
