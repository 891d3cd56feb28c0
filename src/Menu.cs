/*
 * Base class for the menu panels. Enabling a panel applies the dim and logo modes and hooks the
 * shared back button to GoBack, and disabling it unhooks that handler. Show gives an object a
 * delayed elastic pop-in.
 */
using UnityEngine;

using System.Collections;

 public class Menu : MonoBehaviour
{
     public enum DimMode{
         NotVisible,
         Normal,
         Dimmed,
         DontChange
     }

	public DimMode dimMode=DimMode.Dimmed;
	public DimMode logoMode=DimMode.Normal;


    public PushButton BackButton;
    public GameObject ParentMenu;
    public GameObject fredericLogo;

    public virtual void OnEnable()
    {
		ApplyDimMode();
        BackButton.gameObject.SetActive(true);
        // This pairs with the unsubscribe in OnDisable so the handler is attached once per enabled
        // period. An override that skips base.OnEnable skips this as well.
        BackButton.Click += GoBack;
    }

    public virtual void ApplyDimMode()
    {

		if(DimmedFredericMenu.Instance){
			DimmedFredericMenu.Instance.SetDimEnabled(dimMode);
		
		}
		
		
		// Normal shows the logo and NotVisible hides it, while Dimmed and DontChange leave it as
		// it is.
		switch(logoMode)
		{
		
		    case DimMode.Normal:
                if(fredericLogo != null)     fredericLogo.SetActive(true);   
            break;
            case DimMode.NotVisible:
                if(fredericLogo != null)     fredericLogo.SetActive(false);   
            break;


            default:break;
		}
		
		
    }

    void OnDisable()
    {
        BackButton.gameObject.SetActive(false);
        BackButton.Click -= GoBack;
    }



    protected virtual void GoBack(BaseButton btn)
	{
	    if (ParentMenu != null)
	    {
	        gameObject.SetActive(false);
            ParentMenu.SetActive(true);
	    }
    }

    protected void Show(GameObject target, float delay)
    {
        StartCoroutine(ShowButton(target, delay));
    }

    IEnumerator ShowButton(GameObject target, float delay)
    {
        float time = 0, totalTime = 1;
        // The scale captured here is the end value, which is why callers reset the scale before
        // calling Show. The ease's time-zero value is applied before the delay, so the object does
        // not wait at full size.
        Vector3 localScale = target.transform.localScale;
        target.transform.localScale = Equations.ChangeVector(0, Vector3.zero, localScale, totalTime, Ease.EaseOutElastic);
        yield return new WaitForSeconds(delay);
        while (time <= totalTime)
        {
            target.transform.localScale = Equations.ChangeVector(time, Vector3.zero, localScale, totalTime, Ease.EaseOutElastic);
            time += Time.deltaTime;
            yield return 0;
        }

        target.transform.localScale = localScale;
        yield return 0;
    }

}
