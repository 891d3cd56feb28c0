/*
 * The root of a level's scene; its animation is the level's scene animation.
 */
using UnityEngine;

public class Scene : MonoBehaviour
{
	private static Scene instance;

	public static Scene Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
}
