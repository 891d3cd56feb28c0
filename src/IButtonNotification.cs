/*
 * Callback contract that hands a receiver the float distance a button moved.
 */
using UnityEngine;

public interface IButtonNotification
{
	void OnButtonMoved(float delta);
}
