// The MultiPlayMenu scene's root objects, as the Unity scene holds them.
using UnityEngine;

public static partial class PlayerScenes
{
	static SceneObject[] MultiPlayMenuScene()
	{
		return new[] { new SceneObject("UI Root", typeof(UIRoot)), new SceneObject("UI Root/SubMenu_MultiPlay_Menu", typeof(SubMenu_MultiPlay_Menu)) };
	}
}
