/*
 * Keeps every listed object turned the same way as the camera by copying its rotation each frame.
 */
using UnityEngine;

public class LookAtGlobeCamera : MonoBehaviour {

    public Transform[] objectArray;
    public Transform cam;

	void Start () {
	}
	
	void Update () {
        for (int x = 0; x < objectArray.Length; x++) {
            objectArray[x].rotation = cam.transform.rotation;
        }
    }
}
