using System.Collections.Generic;
using Alrelix;
using DigitalRuby.AnimatedLineRenderer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's layers and routes, and the level scene wired as the Unity scene
/// would be, with blank placeholder art. A 4x4 grid of dots, the bottom half on Floor and the top
/// half on Floor2, tags alternating secfloor and trfloor, and one NonPlable dot above them.
/// </summary>
public static class Level
{
	public const string Name = "Level";
	public static readonly string[] routes = { "triangle", "square", "diamond" };
	public static ScoreManager sm;
	public static TurnBasedPlace tbp;
	public static DemoScriptDraw draw;
	public static CamFlip flip;
	public static List<GameObject> dots;
	public static GameObject nonPlable;

	public static void Register()
	{
		LayerMask.layers["Floor"] = 8;
		LayerMask.layers["Floor2"] = 9;
		WaypointProExtensions.paths[routes[0]] = new[] { new Vector3(0, 0), new Vector3(1.2f, 0), new Vector3(0.6f, 1.04f) };
		WaypointProExtensions.paths[routes[1]] = new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(1, 1), new Vector3(0, 1) };
		WaypointProExtensions.paths[routes[2]] = new[] { new Vector3(0, 0), new Vector3(0.9f, 0.9f), new Vector3(0, 1.8f), new Vector3(-0.9f, 0.9f) };
		SceneManager.builders[Name] = Build;
	}

	static GameObject Go(string name, Vector3 pos = default, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.position = pos;
		g.SetActive(active);
		return g;
	}
	static T Go<T>(string name, bool active = true) where T : Component, new() => Go(name, default, active).AddComponent<T>();
	static Image Bar(string name, float fill)
	{
		Image i = Go<Image>(name);
		i.fillAmount = fill;
		return i;
	}
	static Slider Progress(string name)
	{
		Slider s = Go<Slider>(name);
		s.maxValue = 3;
		return s;
	}

	static void Build()
	{
		// ScoreManager first: the camera script finds it in its Awake.
		sm = Go<ScoreManager>("score");
		sm.cs = "lvl1";
		sm.fillP = 0.1f;
		sm.pooledAmount = 4;
		sm.pooledObject = Go("light fill", default, false);
		sm.pooledObjectb = Go("dark fill", default, false);
		sm.CItems = new[] { Go<Image>("cover", false).gameObject, Go("match won", default, false), Go<Animation>("progress ring").gameObject, Go("loading", default, false), Go("round result", default, false) };
		sm.ResultBlink = new[] { Go<Animation>("light wins"), Go<Animation>("dark wins"), Go<Animation>("match end") };
		sm.ims = new[] { Bar("light bar", 0), Bar("dark bar", 0), Bar("light result", 0), Bar("dark result", 0) };
		sm.endSW = Go<AudioSource>("light sound");
		sm.endSB = Go<AudioSource>("dark sound");
		sm.draw = Go<AudioSource>("draw sound");
		sm.procesSli = Progress("light progress");
		sm.blackSli = Progress("dark progress");

		GameObject cam = Go("camera", new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		flip = cam.AddComponent<CamFlip>();
		flip.enabled = false;
		draw = cam.AddComponent<DemoScriptDraw>();
		draw.sr = Go<SpriteRenderer>("background");
		draw.sr.sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(1, 1)) };
		draw.bgr = draw.sr.gameObject;
		draw.lvlpr = Go<Image>("level picture");
		sm.cam = draw;

		tbp = Go<TurnBasedPlace>("turns");
		tbp.pathft = routes;
		tbp.turns = 3;
		tbp.blRand = 6;
		tbp.dPrevs = new[] { Bar("light gauge", 1), Bar("dark gauge", 1) };
		dots = new List<GameObject>();
		for (int r = 0; r < 4; r++)
			for (int c = 0; c < 4; c++)
				dots.Add(Dot((r + c) % 2 == 0 ? "secfloor" : "trfloor", r < 2 ? "Floor" : "Floor2", new Vector3(-1.8f + 1.2f * c, -1.8f + 1.2f * r)));
		tbp.EDotPosit = new List<GameObject>(dots);
		nonPlable = Dot("NonPlable", "Floor", new Vector3(0, 3));

		GameObject holder = Go("lines");
		tbp.linest = new GameObject[12];
		for (int i = 0; i < 12; i++)
		{
			bool light = i >= 10 || i == 6 || i == 7 || i < 2, back = i % 2 == 1;
			string side = light ? "Player" : "Enemy", other = light ? "Enemy" : "Player";
			GameObject p = Go("piece " + i, default, false);
			p.transform.parent = holder.transform;
			p.tag = side + (back ? "R" : "");
			p.AddComponent<PlayerDemo>().wayt = new[] { routes[2], side + (back ? "" : "R"), other + (back ? "" : "R") };
			p.AddComponent<AnimatedLineRenderer>().StartColor = light ? Color.white : new Color(0.1f, 0.1f, 0.1f);
			p.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			tbp.linest[i] = p;
		}
		draw.AnimatedLines = System.Array.ConvertAll(tbp.linest, p => p.GetComponent<AnimatedLineRenderer>());

		tbp.edott = new GameObject[8];
		for (int i = 0; i < 8; i++) tbp.edott[i] = Go("marker " + i, default, false);
		tbp.StarPosit = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			starCont s = Go<starCont>("star " + i, false);
			s.transform.position = i == 4 ? Vector3.zero : Quaternion.Euler(0, 0, 90 * i) * new Vector3(1.2f, 0);
			s.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
			s.uıS = Go("ui star " + i, default, false);
			s.part = Go("sparkle " + i, default, false);
			tbp.StarPosit[i] = s.gameObject;
		}
	}

	static GameObject Dot(string tag, string layer, Vector3 pos)
	{
		GameObject d = Go("dot", pos);
		d.tag = tag;
		d.layer = LayerMask.NameToLayer(layer);
		d.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
		return d;
	}
}
