using UnityEngine;


/// <summary>
/// Simple class that invokes given method when attched button is clicked
/// </summary>
[RequireComponent(typeof(BroadcastCollider))]
public class InvokeButton : MonoBehaviour {

	public string MethodToInvoke;
	public MonoBehaviour Target;
	// Use this for initialization
	void Start () {
		BroadcastCollider collider = GetComponent<BroadcastCollider>();
        collider.InputBegan += ButtonPressed;
	}

    void ButtonPressed()
    {
        Target.Invoke(MethodToInvoke, 0);
    }
	
}
