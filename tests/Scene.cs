// Test helper: each test starts in a fresh, empty scene (the engine is one per process, so tests run one at a time).
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	public static void Fresh()
	{
		EngineHost.RegisterScene("Test");
		EngineHost.LoadScene("Test");
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame();
	}
}
