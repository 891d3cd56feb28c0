/*
 * Describes one camera take: the root to activate, the animator and the state to play, its camera,
 * and the materials that fade when the next take blends in. The state name is hashed once in the
 * constructor so playback can use the hash.
 */
using System;
using UnityEngine;

[Serializable]
public class Take
{
	public GameObject root;
	public Animator animatorObject;
	public String animationName;
	public int animationHash;
	[NonSerialized]
	public bool lastTake;
	public float length;
	public TakeEventReceiver receiver;
	public Camera cam;
	public Material[] materials;

	public Take(GameObject root, Animator anim, String name, float len, TakeEventReceiver tr, Camera cam, Material[] materials) {
		this.root = root;
		this.animatorObject = anim;
		this.animationName = name;
		this.animationHash = Animator.StringToHash(name);
		this.cam = cam;
		this.materials = materials;
		this.length = len;
		this.receiver = tr;
	}
}
