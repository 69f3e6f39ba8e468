using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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

	// Loads a scene of the objects that build makes, as a scene file would hold them.
	protected static void Scene(System.Action build)
	{
		SceneManager.builders["test"] = build;
		SceneManager.LoadScene("test");
	}

	// The part of a level's ScoreManager that the other scripts of a scene lean on.
	protected static ScoreManager Score()
	{
		ScoreManager sm = Add<ScoreManager>("score");
		sm.cs = "lvl";
		sm.procesSli = Add<Slider>("light progress");
		sm.blackSli = Add<Slider>("dark progress");
		sm.CItems = new[] { null, null, Add<Animation>("progress ring").gameObject };
		sm.ims = new[] { Add<Image>("light bar"), Add<Image>("dark bar") };
		return sm;
	}

	// A line of the given tag, touching what is at.
	protected static void Line(string tag, Component at)
	{
		GameObject g = new GameObject("line") { tag = tag };
		g.transform.position = at.transform.position;
		g.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
	}
}
