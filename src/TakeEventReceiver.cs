/*
 * Watches layer 0 of an Animator each LateUpdate and reports a take's progress to the
 * CutsceneController. While the state with animHash plays, it reads the clip length once. During
 * the last BLEND_LENGTH seconds, it signals the blend start once and the blend amount every frame.
 * When the state with endHash is reached, it completes any started blend and reports that the take
 * ended, once per enable; OnEnable clears these flags.
 */
using UnityEngine;

public class TakeEventReceiver : MonoBehaviour 
{
	public const float BLEND_LENGTH = 0.2f;

	public CutsceneController ctrl;
	public Animator anim;
	
	public int endHash;
	public int animHash;
	public float length;
	
	bool endSend;
	bool lengthTaken;
	bool blendSend;
	float blendMargin;
	
	void Reset()
	{
		ctrl = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;
		anim = this.GetComponent<Animator>();
	}
	
	void OnEnable()
	{
		ctrl = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;
		
		endSend = false;
		lengthTaken = false;
		blendSend = false;
	}
	
	public void BeginBlend()
	{
	}
	
	public void UpdateBlend(float val)
	{
	}
	
	public void EndBlend()
	{
	}
	
	void LateUpdate()
	{
		if(ctrl.Done)
		{
			return;
		}
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
		if(info.nameHash == animHash)
		{
			if(!lengthTaken && info.normalizedTime > 0)
			{
				// Look at the animator state, and get the info from it
				length = info.length;
				blendMargin = length - BLEND_LENGTH;
				lengthTaken = true;
			}
			else
			{
				float time = info.normalizedTime * info.length;
				if(time > blendMargin)
				{
					// Example: a 3 s take gives a margin of 2.8, so at 2.9 s the blend value is
					// 0.5.
					float blend = Mathf.Clamp01((time - blendMargin) / BLEND_LENGTH);
					if(!blendSend)
					{
						ctrl.OnBeginBlend(this,length);
						blendSend = true;
					}
					ctrl.OnUpdateBlend(this,blend);
				}
			}
		}
		
		if(!endSend && info.nameHash == endHash)
		{
			// End the blend
			if(blendSend)
			{
				ctrl.OnUpdateBlend(this,1);
				ctrl.BlendFinished();
			}
			ctrl.OnTakeEnded(this);
			endSend = true;
		}
	}
}
