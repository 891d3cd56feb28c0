/*
 * Base for animated figures. On start it hides every attack and hit effect object, picks starting
 * indices and loops random idle clips through the legacy Animation component. ReleaseAttack and
 * ReleaseHit are coroutines: each shows the current effect object, waits until its Animator
 * reaches a state tagged End, hides it and moves to the next effect in turn. GoIdle stops the idle
 * cycle and cross-fades to a looping IdleAnim. ConnectPianoEvents and DisconnectPianoEvents are
 * empty hooks for subclasses, and Start calls only the first.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseFigure : MonoBehaviour
{
	public Special[] Attacks;
	public Special[] Hits;
	public AnimationClip[] Idles;
	public AnimationClip[] Fails;
	public AnimationClip IdleAnim; // for playing when the player fails to hit the right key

	
	protected int currentAttack = 0;
	protected int currentHit = 0;
	
	protected virtual void Start()
	{
		ConnectPianoEvents();
		
		for(int i=0; i<Attacks.Length; i++)
		{
			Attacks[i].gameObject.SetActive(false);
		}
		
		for(int i=0; i<Hits.Length; i++)
		{
			Hits[i].gameObject.SetActive(false);
		}
		
		// Range with int arguments excludes its upper bound, so with three attacks this yields 0
		// or 1; with one attack, Range(0,0) yields 0.
		currentAttack = UnityEngine.Random.Range(0,Attacks.Length-1);
		currentHit = UnityEngine.Random.Range(0,Hits.Length-1);
		
		// Started by name so that GoIdle can stop it with StopCoroutine("PlayIdles").
		StartCoroutine("PlayIdles");
	}
	
	protected virtual void ConnectPianoEvents()
	{
		
	}
	
	protected virtual void DisconnectPianoEvents()
	{
		
	}
	
	IEnumerator PlayIdles()
	{
		if(Idles == null || Idles.Length == 0)
		{
			Debug.LogWarning("No idle animations on figure " + gameObject.name);
			yield break;
		}
		
		while(true)
		{
			int anim = UnityEngine.Random.Range(0,Idles.Length);
			Animation animator = GetComponent<Animation>();
			animator.Play(Idles[anim].name);
			// Waits exactly one clip length before picking the next clip, which may be the same
			// one.
			yield return new WaitForSeconds(Idles[anim].length);
		}
	}
	
	public System.Collections.IEnumerator ReleaseAttack()
	{
        if (Attacks.Length > 0)
        {
            // Now to extra complicate how to get the animator from the special attack
            Attacks[currentAttack].gameObject.SetActive(true);
            Animator animator = Attacks[currentAttack].gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                // Polls once per frame; the effect stays active until layer 0 of its Animator
                // enters a state tagged End.
                while (!animator.GetCurrentAnimatorStateInfo(0).IsTag("End"))
                { yield return 0; }
            }
            else
            {
                Debug.LogWarning("No special attacks assigned for " + Attacks[currentAttack].gameObject.name, Attacks[currentAttack].gameObject);
            }

            Attacks[currentAttack].gameObject.SetActive(false);
            // Cycles through the attacks; for example, with 3 attacks, index 2 becomes 0.
            currentAttack = ++currentAttack % Attacks.Length;
        }
        else
        {
            Debug.LogWarning("No special attacks assigned for " + gameObject.name, gameObject);
        }

	}
	
	public System.Collections.IEnumerator ReleaseHit()
	{
        if (Hits.Length > 0)
        {
            Hits[currentHit].gameObject.SetActive(true);
            Animator animator = Hits[currentHit].gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                while (!animator.GetCurrentAnimatorStateInfo(0).IsTag("End"))
                { yield return 0; }
            }
            else
            {
                Debug.LogWarning("No animator for special hit " + Hits[currentHit].gameObject.name, Hits[currentHit].gameObject);
            }

            Hits[currentHit].gameObject.SetActive(false);
            currentHit = ++currentHit % Hits.Length;
        }
        else
        {
            Debug.LogWarning("No special hits assigned for " + gameObject.name, gameObject);
        }
	}
	
	public void GoIdle ()
	{
		if (IdleAnim != null) {
			
			StopCoroutine("PlayIdles");
			
			if (IdleAnim == null){
				Debug.LogError("Idle ANIM is null", this);
				return;
			}
			
			if (animation[IdleAnim.name] == null){
				Debug.LogError("Idle ANIM STATE", this);
				return;
			}
			
			// Looping keeps the idle pose playing after the cross-fade instead of stopping at the
			// clip's end.
			animation[IdleAnim.name].wrapMode = WrapMode.Loop;
			animation.CrossFade(IdleAnim.name);
		}
	}
}
