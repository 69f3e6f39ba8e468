// Stand-in for Unity's small services (UnityEngine): time, preferences, input taps and keys, the
// application, the log, and renderers, animation and audio that draw and sound nothing but keep the
// state the scripts set, so that it can be read.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => Engine.dt;
		public static float smoothDeltaTime => Engine.dt;
	}

	// Kept for the process only.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public static int GetInt(string k) => ints.GetValueOrDefault(k);
		public static void SetInt(string k, int v) => ints[k] = v;
		public static float GetFloat(string k) => floats.GetValueOrDefault(k);
		public static void SetFloat(string k, float v) => floats[k] = v;
	}

	public enum KeyCode { Escape }

	// A tap, click or key press lasts the one frame after the host's Engine.Tap, Click or Press; a
	// click is the mouse's alone, with no touch.
	public static class Input
	{
		internal static bool tap, mouse;
		internal static Vector3 pos;
		internal static KeyCode? key;
		public static bool GetMouseButtonDown(int button) => tap && button == 0;
		public static Vector3 mousePosition => pos;
		public static int touchCount => tap && !mouse ? 1 : 0;
		public static bool GetKeyDown(KeyCode k) => key == k;
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void Quit() => Engine.quit = true;
	}

	public static class Debug
	{
		public static readonly List<string> log = new List<string>();
		public static void Log(object m) => log.Add(m.ToString());
	}

	public class Sprite
	{
		public Bounds bounds;
	}

	public class Material
	{
		public Color color;
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void PlayDelayed(float delay) => isPlaying = true;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class CanvasRenderer
	{
		float alpha = 1;
		public void SetAlpha(float a) => alpha = a;
		public float GetAlpha() => alpha;
	}
}
