using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a clean engine, as a new run of the game would.
public abstract class Base
{
	protected Base() => Engine.Reset();

	protected static T Add<T>(string name, bool active = true) where T : Component, new()
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		return g.AddComponent<T>();
	}
}
