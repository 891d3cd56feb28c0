/*
 * Shows a popup help item when its source collider is tapped without being dragged. Only one item
 * is open at a time: opening one hides whichever item is held in the static current. The item
 * grows in with an elastic scale over one second and counts as Visible after half of it. Hiding
 * sets the scale to zero, marks the item Hidden on the next frame and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class GameHelpItem : MonoBehaviour, IButtonNotification {

	public enum ItemState
	{
		Hidden,
		Showing,
		Visible,
		Hiding
	}

	[System.NonSerialized]
	public ItemState state;

	/// <summary>
	/// Shared by all items so that opening one can hide the one already open.
	/// </summary>
	public static GameHelpItem current = null;

	public BroadcastCollider sourceBColl;
	public BroadcastCollider closeBColl;

	private bool moved;
	
	void Awake()
	{
		sourceBColl.Input += sourceBColl_Input;
		// Lets code that receives this collider find the help item it belongs to.
		sourceBColl.userData = this;
		if (closeBColl != null)
		{
			closeBColl.Input += closeBColl_Input;
		}
	}
	
	void Start () 
	{
		// Items start deactivated and are enabled only when opened.
		gameObject.SetActive(false);
	}
	
	
	void closeBColl_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider)
	{
		switch (inputPhase)
		{
		case InputPhase.InputBegan:
			Close();
			break;
		}
	}
	
	public void Close()
	{
		// Only an item that is showing or visible can be closed, so repeated close taps do
		// nothing.
		if (state == ItemState.Visible || state == ItemState.Showing)
		{
			current = null;
			StopCoroutine("ShowButton");
			Hide();
		}
	}
	
	void OnHiddenComplete()
	{
		gameObject.SetActive(false);
	}
	
	void sourceBColl_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider)
	{
		switch (inputPhase)
		{
		case InputPhase.InputBegan:
			moved = false;
			//on push sequence
			//we move the button
			//so we need to know about it
			break;
		case InputPhase.InputEnded:
			// A press that was dragged, reported through OnButtonMoved, does not open the item. An
			// item that is already showing, visible or hiding is not reopened.
			if (!moved && state == ItemState.Hidden)
			{
				if (current != null)
				{
					current.Hide();
				}
				current = this;
				gameObject.SetActive(true);
				transform.localScale = Vector3.one;
				Show(gameObject);
			}
			break;
		}
    }

	protected void Show(GameObject target, float delay = 0)
	{
		StartCoroutine(ShowButton(target, delay));
	}
	
	IEnumerator ShowButton(GameObject target, float delay)
	{
		state = ItemState.Showing;
		
		float time = 0;
		float totalTime = 1;
		Vector3 scale = target.transform.localScale;
		// Applies the scale evaluated at time zero before the delay, so the item does not flash at
		// full size while waiting.
		target.transform.localScale = Equations.ChangeVector(0, Vector3.zero, scale, totalTime, Ease.EaseOutElastic);
		yield return new WaitForSeconds(delay);
		while (time <= totalTime)
		{
			target.transform.localScale = Equations.ChangeVector(time, Vector3.zero, scale, totalTime, Ease.EaseOutElastic);
			time += Time.deltaTime;
			
			yield return 0;
			// Becomes Visible halfway through, which lets Close act before the elastic animation
			// settles.
			if (state == ItemState.Showing && time >= 0.5f * totalTime)
			{
				state = ItemState.Visible;
			}
		}
		
		// Sets the exact original scale, because the last frame of the loop may stop short of
		// totalTime.
		target.transform.localScale = scale;
		
		yield return 0;
		
		state = ItemState.Visible;
	}
	
	public void Hide()
	{
		// Resets the scale first, so an item closed in the middle of its show animation starts
		// hiding from full size.
		transform.localScale = Vector3.one;
		Hide(gameObject,0, OnHiddenComplete);
	}
	
	protected void Hide(GameObject target, float delay = 0, System.Action fin = null)
	{
		StartCoroutine(HideButton(target, delay, fin));
	}


	IEnumerator HideButton(GameObject target,float delay, System.Action fin)
	{
		state = ItemState.Hiding;
		target.transform.localScale = Vector3.zero;
		yield return 0;
		state = ItemState.Hidden;
		if (fin != null)
			fin();
	}


	public void OnButtonMoved(float delta)
	{
		moved = true;
	}
}
