// Stand-in for the Unity player: the level scenes.
using UnityEngine;

static class LevelScenes
{
	public static void Register(string name, Level level)
	{
	}
}
