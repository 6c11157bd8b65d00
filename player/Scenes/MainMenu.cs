// The MainMenu scene's root objects, as the Unity scene holds them.
using UnityEngine;

public static partial class PlayerScenes
{
	static SceneObject[] MainMenuScene()
	{
		return new[] { new SceneObject("UI Root", typeof(UIRoot)), new SceneObject("UI Root/MainMenu", typeof(MainMenu)) };
	}
}
