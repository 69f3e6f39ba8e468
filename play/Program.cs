using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the level from standard input, one action a line, each followed by 1.5 s of play (0.2 s
/// after esc, so that a second esc can quit):
///   tap X Y      tap the world point X Y (through the camera, so it lands on what shows there)
///   esc          the Escape key
///   wait S       S more seconds of play
///   restart, menu, next SCENE, pack N   the result screen's buttons
/// --multi plays a round between two local players. At the end of input it plays on until the round
/// ends. It prints what a player would see as it changes.
/// </summary>
public static class Program
{
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	static ScoreManager level;

	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Level.Register();
		if (args.Contains("--multi")) PlayerPrefs.SetInt("Multi", 1);
		SceneManager.LoadScene(Level.Name);
		Console.WriteLine("dots: " + string.Join(", ", Level.dots.Append(Level.nonPlable).Select(d => $"{d.transform.position} {d.tag} {(d.layer == 8 ? "Floor" : "Floor2")}")));
		Play(1.5f);
		string line;
		while ((line = Console.ReadLine()) != null && !Engine.quit)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "wait") { Play(float.Parse(w[1])); continue; }
			if (w[0] == "tap") Engine.Tap(Camera.main.WorldToScreenPoint(new Vector3(float.Parse(w[1]), float.Parse(w[2]))));
			else if (w[0] == "esc") Engine.Press(KeyCode.Escape);
			else if (w[0] == "restart") Level.sm.LoadScene("RestartLvl");
			else if (w[0] == "menu") Level.sm.LoadScene("MenuLvls");
			else if (w[0] == "next") Level.sm.LoadNext(w[1]);
			else if (w[0] == "pack") Level.sm.LoadNextPack(int.Parse(w[1]));
			else Console.WriteLine("unknown action: " + line);
			Play(w[0] == "esc" ? 0.2f : 1.5f);
		}
		for (int i = 0; i < 60 * 60 && !Engine.quit && InRound(); i++) Play(Engine.dt);
		Play(3);
		Console.WriteLine(Engine.quit ? "quit" : InRound() ? "the round did not end" : "end of play");
	}

	static bool InRound() => SceneManager.GetActiveScene().name == Level.Name && !Level.sm.CItems[1].activeSelf && !Level.sm.CItems[4].activeSelf;

	static void Play(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Engine.dt)) && !Engine.quit; i++)
		{
			Engine.Step();
			// A level loaded anew is shown whole again.
			if (level != Level.sm) shown.Clear();
			level = Level.sm;
			Dictionary<string, string> now = State();
			foreach (KeyValuePair<string, string> kv in now)
				if (!shown.TryGetValue(kv.Key, out string was) || was != kv.Value) Console.WriteLine(kv.Value);
			shown = now;
		}
	}

	// What a player sees, a line a thing.
	static Dictionary<string, string> State()
	{
		Dictionary<string, string> s = new Dictionary<string, string>();
		s["scene"] = "scene: " + SceneManager.GetActiveScene().name;
		if (SceneManager.GetActiveScene().name != Level.Name) return s;
		ScoreManager sm = Level.sm;
		Vector3 turn = Level.draw.transform.rotation * Vector3.right;
		s["camera"] = $"camera: turned {Math.Round(Math.Atan2(turn.y, turn.x) * 180 / Math.PI)} degrees{(Level.flip.enabled ? ", mirrored" : "")}";
		string dark = sm.multi || PlayerPrefs.GetInt("Multi") != 0 ? "second player" : "computer";
		string[] who = { dark, dark, "player", "player", dark, "player" }, pair = { "2/3", "8/9", "10/11", "6/7", "4/5", "0/1" };
		for (int m = 0; m < 6; m++)
			if (Level.tbp.edott[m].activeSelf) s["marker " + m] = $"{who[m]} placed pair {pair[m]} at {Level.tbp.edott[m].transform.position}";
		s["gauges"] = $"gauges: light {Level.tbp.dPrevs[0].fillAmount:0.00}, dark {Level.tbp.dPrevs[1].fillAmount:0.00}";
		if (sm.started || !InRound()) s["bars"] = $"fill bars: light {sm.ims[0].fillAmount:0.0}, dark {sm.ims[1].fillAmount:0.0}";
		if (!InRound())
		{
			bool w = sm.ResultBlink[0].isPlaying, l = sm.ResultBlink[1].isPlaying;
			s["result"] = $"result: {(w && l ? "draw" : w ? "win" : "loss")} {sm.ims[0].fillAmount:0.000} to {sm.ims[1].fillAmount:0.000}{(sm.CItems[1].activeSelf ? ", match complete" : "")}; saved {sm.cs}={PlayerPrefs.GetInt(sm.cs)} csb={PlayerPrefs.GetFloat("csb")} RRow={PlayerPrefs.GetInt("RRow")} Compl={PlayerPrefs.GetInt("Compl")} RoundT={PlayerPrefs.GetInt("RoundT")}";
		}
		return s;
	}
}
