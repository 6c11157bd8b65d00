// Test helper: each test starts in a fresh, empty scene (the engine is one per process, so tests run one at a time).
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	public static void Fresh()
	{
		// An empty object list gives a scene with nothing in it, so nothing from an earlier test
		// is left over.
		EngineHost.RegisterScene("Test", new SceneObject[0]);
		EngineHost.LoadScene("Test");
	}

	/// <summary>A scene holding one root of this type, as the player builds the debug and sample scenes; placeholders fill the rest.</summary>
	public static T Root<T>() where T : Component
	{
		EngineHost.RegisterScene(typeof(T).Name, typeof(T));
		EngineHost.LoadScene(typeof(T).Name);
		// Only one root of T is registered, so this finds that root.
		return Object.FindObjectOfType<T>();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame();
	}
}
