// The Game scene's root objects, as the Unity scene holds them.
using UnityEngine;

public static partial class PlayerScenes
{
	static SceneObject[] GameScene()
	{
		return new[] { new SceneObject("InGameManager", typeof(InGameManager)) };
	}
}
