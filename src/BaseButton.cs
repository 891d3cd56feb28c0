/*
 * Base of the menu buttons: raises Click with itself as the source. Subclasses decide what input
 * makes a click; Awake and Update are hooks for them.
 */
using UnityEngine;

public class BaseButton : MonoBehaviour
{
	public delegate void ClickEventHandler(BaseButton source);

	public event ClickEventHandler Click;

	public virtual void Awake()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual void EnableButton(bool state)
	{
		enabled = state;
	}

	public virtual void OnClick(BaseButton source)
	{
		if (Click != null)
			Click(source);
	}
}
