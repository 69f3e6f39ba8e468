using System.Linq;
using Alrelix;
using UnityEngine;
using UnityEngine.SceneManagement;

// Tests on the level that play/ builds, as the start program loads it.
public abstract class LevelBase : Base
{
	protected LevelBase() => Level.Register();

	protected static TurnBasedPlace T => Level.tbp;
	protected static ScoreManager Sm => Level.sm;
	protected static string Active => SceneManager.GetActiveScene().name;

	protected static void Load()
	{
		SceneManager.LoadScene(Level.Name);
		Engine.Step();
	}
	protected static void Tap(Vector3 world, bool mouse = false)
	{
		if (mouse) Engine.Click(Camera.main.WorldToScreenPoint(world));
		else Engine.Tap(Camera.main.WorldToScreenPoint(world));
		Engine.Step();
	}
	// A free dot late in the computer's list, so that its picks leave it free.
	protected static Vector3 Free(string tag, string layer) =>
		Level.dots.Last(d => d.activeSelf && d.CompareTag(tag) && d.layer == LayerMask.NameToLayer(layer)).transform.position;
	protected static void PlaceAll()
	{
		Engine.Run(1);
		Tap(Free("secfloor", "Floor"));
		Engine.Run(1.1f);
		Tap(Free("secfloor", "Floor2"));
		Engine.Run(1.1f);
		Tap(Free("trfloor", "Floor2"));
		Engine.Run(1);
	}
	// Ends a round whose bars stand at these amounts.
	protected static void Decide(float light, float dark)
	{
		Load();
		Sm.StartCheck(3);
		Sm.im = light;
		Sm.imr = dark;
		Sm.EndCheck();
	}
}
