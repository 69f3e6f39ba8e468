// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Scene files are not written: the
// host registers a builder for each scene name, and a name with no builder loads an empty scene.
// Loads asked for during a frame happen at its end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool IsValid() => name != null && SceneManager.loaded.Contains(name);
	}

	public static class SceneManager
	{
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<string> loaded = new List<string>();
		internal static string active = "";
		static readonly List<(string, LoadSceneMode, AsyncOperation)> asked = new List<(string, LoadSceneMode, AsyncOperation)>();

		internal static void Reset()
		{
			loaded.Clear();
			asked.Clear();
			active = "";
		}

		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			// Unity's LoadScene completes on the next frame, while this stub loads at once when
			// called outside a frame and waits for EndOfFrame only when called during one.
			if (Engine.inFrame) asked.Add((name, mode, null));
			else Load(name, mode);
		}
		// Waits while allowSceneActivation is false.
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			asked.Add((name, mode, op));
			return op;
		}
		public static Scene GetActiveScene() => new Scene { name = active };
		public static Scene GetSceneByName(string name) => new Scene { name = loaded.Contains(name) ? name : null };
		public static bool SetActiveScene(Scene s)
		{
			if (!s.IsValid()) return false;
			active = s.name;
			return true;
		}
		public static bool UnloadScene(string name)
		{
			foreach (GameObject g in Engine.objects.Where(g => g.scene == name && !g.kept && g.transform.parent == null).ToList()) Engine.Kill(g);
			return loaded.Remove(name);
		}

		internal static void EndOfFrame()
		{
			foreach ((string, LoadSceneMode, AsyncOperation) a in asked.ToList())
			{
				if (a.Item3 != null && !a.Item3.allowSceneActivation) continue;
				asked.Remove(a);
				Load(a.Item1, a.Item2);
				if (a.Item3 != null) a.Item3.isDone = true;
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in Engine.objects.Where(g => !g.kept && g.transform.parent == null).ToList()) Engine.Kill(g);
				loaded.Clear();
				active = name;
			}
			loaded.Add(name);
			Engine.Build(name, builders.GetValueOrDefault(name));
		}
	}
}
