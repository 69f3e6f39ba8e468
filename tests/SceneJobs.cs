/*
 * Runs the game's smaller scripts in scenes built by hand. A builder registered in
 * SceneManager.builders, directly or through Scene, creates only the objects a script needs; the
 * test then moves time on and checks what changed. CloneLine and Tile make line pieces and floor
 * tiles, Tuto wires a tutorial's UI by field name, and Shop clears the store's static fields
 * before building a store scene. The scripts covered are the splash, the menu intro line, junction
 * clones, the old-style round, three tutorials, the store, the pack-completed text and objects
 * kept across scenes.
 */
using System.Linq;
using System.Reflection;
using Alrelix;
using DigitalRuby.AnimatedLineRenderer;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs whose scenes hold only a few objects: each test builds just those.
public class SceneJobs : LevelBase
{
	[Fact]
	public void SplashLoadsMainBehindItThenHandsOverAndUnloadsItself()
	{
		GameObject img = null;
		// The splash scene makes a hidden image and a Logo pointing at it. Main makes one named
		// object, so the test can tell when Main has loaded.
		SceneManager.builders["LogoFade"] = () => { img = new GameObject("logo image"); img.SetActive(false); Add<Logo>("logo").img = img; };
		SceneManager.builders["Main"] = () => new GameObject("main menu");
		SceneManager.LoadScene("LogoFade");
		// The image stays hidden until between 2.25 and 2.35, and Main is not loaded before then.
		Engine.Run(2.25f);
		Assert.False(img.activeSelf);
		Assert.Null(GameObject.Find("main menu"));
		Engine.Run(0.1f);
		Assert.True(img.activeSelf);
		// LogoFade stays active up to 2.8 and Main takes over by 2.95. By then nothing named logo
		// is left, so the splash has unloaded itself.
		Engine.Run(0.45f);
		Assert.Equal("LogoFade", Active);
		Engine.Run(0.15f);
		Assert.Equal("Main", Active);
		Assert.NotNull(GameObject.Find("main menu"));
		Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("logo"));
	}

	[Fact]
	public void MenuIntroLineRisesToItsMarkThenShowsTheImageAndOpensTheMenu()
	{
		MLineC line = null;
		Scene(() =>
		{
			// The line moves at sp 2 toward a mark tagged Finish at y 1. With two boxes 0.2 wide,
			// they touch once the centres are within 0.2 of each other, which is from y 0.8.
			line = Add<MLineC>("intro line");
			line.sp = 2;
			line.waym = "Finish";
			line.ima = new GameObject("menu image");
			line.ima.SetActive(false);
			line.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
			GameObject mark = new GameObject("mark") { tag = "Finish" };
			mark.transform.position = new Vector3(0, 1);
			mark.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		});
		// After 1 the line has stopped just past first contact, between 0.8 and 0.87, and it stays
		// there. The image shows between 1.65 and 1.75, and MenuLvls is active by 2.15.
		Engine.Run(1);
		float y = line.transform.position.y;
		Assert.InRange(y, 0.8f, 0.87f);
		Engine.Run(0.65f);
		Assert.Equal(y, line.transform.position.y);
		Assert.False(line.ima.activeSelf);
		Engine.Run(0.1f);
		Assert.True(line.ima.activeSelf);
		Engine.Run(0.4f);
		Assert.Equal("MenuLvls", Active);
	}

	/// <summary>
	/// Makes a hidden line piece whose route and renderers the junctions must rewrite. The
	/// SpriteRenderer gives GetComponent&lt;Renderer&gt; something to return.
	/// </summary>
	static GameObject CloneLine()
	{
		GameObject g = new GameObject("clone line");
		g.SetActive(false);
		g.AddComponent<PlayerDemo>().wayt = new[] { Level.routes[2], "PlayerR", "EnemyR" };
		g.AddComponent<AnimatedLineRenderer>();
		g.AddComponent<SpriteRenderer>();
		return g;
	}

	[Fact]
	public void JunctionClonesAreSetByTheFirstLineToEnterOnly()
	{
		Material dark = new Material { color = new Color(0.1f, 0.1f, 0.1f) };
		Clone3 c3 = null;
		Clone4 c4 = null;
		Scene(() =>
		{
			Score();
			c3 = Add<Clone3>("junction 3");
			c3.lines3 = new[] { CloneLine(), CloneLine() };
			c3.mr3 = c3.lines3.Select(l => l.GetComponent<Renderer>()).ToArray();
			c3.mts3 = dark;
			c3.path3 = new[] { Level.routes[0], "Player", "PlayerR", "EnemyR", "Enemy", "EnemyR", "PlayerR" };
			c3.gameObject.AddComponent<BoxCollider2D>();
			c4 = Add<Clone4>("junction 4");
			c4.transform.position = new Vector3(5, 0);
			c4.lines4 = new[] { CloneLine(), CloneLine() };
			c4.mr = c4.lines4.Select(l => l.GetComponent<Renderer>()).ToArray();
			c4.mts4 = dark;
			c4.pathf = Level.routes[1];
			c4.gameObject.AddComponent<BoxCollider2D>();
		});
		// Both junctions are touched in the same step: an Enemy line at junction 3 and a Player
		// line at junction 4.
		Line("Enemy", c3);
		Line("Player", c4);
		Engine.Step();
		// Junction 3 turns on only its first clone. It tags the clone Enemy, builds a three-stop
		// route from path3, and gives it the dark colour and material.
		GameObject e = c3.lines3[0];
		Assert.True(e.activeSelf);
		Assert.False(c3.lines3[1].activeSelf);
		Assert.Equal("Enemy", e.tag);
		Assert.Equal(new[] { Level.routes[0], "EnemyR", "PlayerR" }, e.GetComponent<PlayerDemo>().wayt);
		Assert.Equal(dark.color, e.GetComponent<AnimatedLineRenderer>().StartColor);
		Assert.Same(dark, c3.mr3[0].sharedMaterial);
		// Junction 4 turns on both clones, tagged Finish and FinishR, both on routes[1] with
		// different third stops, and leaves their materials unset.
		Assert.Equal(new[] { "Finish", "FinishR" }, c4.lines4.Select(l => l.tag));
		Assert.All(c4.lines4, l => Assert.True(l.activeSelf && l.GetComponent<PlayerDemo>().wayt[0] == Level.routes[1]));
		Assert.Equal(new[] { "EnemySR", "EnemyS" }, c4.lines4.Select(l => l.GetComponent<PlayerDemo>().wayt[2]));
		Assert.Null(c4.mr[0].sharedMaterial);

		// Later lines of other tags change nothing: only the first line to enter sets up a
		// junction.
		Line("EnemyS", c3);
		Line("Enemy", c4);
		Engine.Step();
		Assert.False(c3.lines3[1].activeSelf);
		Assert.Equal("Finish", c4.lines4[0].tag);
	}

	[Fact]
	public void OldStyleRoundPlacesThreeEnemiesTakesTwoTapsAndStartsAllLines()
	{
		// Maps the layer name enemy to 10, so it matches the tile layer and the mask 1 << 10
		// below.
		LayerMask.layers["enemy"] = 10;
		WayClone w = null;
		GameObject free = null, free2 = null, covered = null;
		Scene(() =>
		{
			ScoreManager sm = Score();
			GameObject cam = new GameObject("camera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>();
			sm.cam = cam.AddComponent<DemoScriptDraw>();
			w = Add<WayClone>("way clone");
			w.cam3 = sm.cam;
			w.pathf = Level.routes;
			// Bits 8, 9 and 10 match the layers passed to Tile for the floor, second-floor and
			// enemy tiles.
			w.floorMask = 1 << 8;
			w.floorMask2 = 1 << 9;
			w.enemy = 1 << 10;
			w.lines = Enumerable.Range(0, 10).Select(i => CloneLine()).ToArray();
			foreach (GameObject l in w.lines.Where((l, i) => i is >= 2 and <= 5 or 8 or 9)) l.tag = "Enemy";
			sm.cam.AnimatedLines = w.lines.Select(l => l.GetComponent<AnimatedLineRenderer>()).ToArray();
			w.edot = Enumerable.Range(0, 6).Select(i => Add<Animation>("edot " + i, false).gameObject).ToArray();
			w.StarPosi = Enumerable.Range(0, 3).Select(i => new GameObject("star").transform).ToArray();
			// Makes ten layer-9 tiles along y -3, from x -5 to 4; the first five are tagged
			// Respawn and the rest secfloor.
			w.EDotPosi = Enumerable.Range(0, 10).Select(i => Tile(i < 5 ? "Respawn" : "secfloor", 9, new Vector3(i - 5, -3))).ToArray();
			free = Tile("trfloor", 8, new Vector3(0, 2));
			free2 = Tile("secfloor", 9, new Vector3(1, 2));
			// covered has an enemy-layer tile over it at z -1, so a tap there must not count.
			covered = Tile("trfloor", 8, new Vector3(-1, 2));
			Tile("enemy", 10, new Vector3(-1, 2, -1));
		});
		// There is no marker before 1.45. By 1.55 three different picks are made, lines[3] and
		// lines[9] sit on their dots, and lines[9] is retagged EnemySR on routes[0].
		Engine.Run(1.45f);
		Assert.DoesNotContain(w.edot, e => e.activeSelf);
		Engine.Run(0.1f);
		Assert.Equal(3, new[] { w.ep, w.ep2, w.ep3 }.Distinct().Count());
		Assert.Equal(w.EDotPosi[w.ep].transform.position, w.lines[3].transform.position);
		Assert.Equal(w.EDotPosi[w.ep3].transform.position, w.lines[9].transform.position);
		Assert.Equal("Enemy", w.lines[2].tag);
		Assert.Equal(Level.routes[2], w.lines[2].GetComponent<PlayerDemo>().wayt[0]);
		Assert.Equal("EnemySR", w.lines[9].tag);
		Assert.Equal(Level.routes[0], w.lines[9].GetComponent<PlayerDemo>().wayt[0]);
		// Markers then appear in turn: edot[1] by 1.9, and edot[4] and edot[5] by 2.6.
		Assert.True(w.edot[0].activeSelf);
		Assert.False(w.edot[1].activeSelf);
		Engine.Run(0.35f);
		Assert.True(w.edot[1].activeSelf);
		Engine.Run(0.7f);
		Assert.True(w.edot[4].activeSelf && w.edot[5].activeSelf);

		// The covered tap is ignored. The free tap plays edot[2], moves lines[0] onto the tile and
		// puts lines[1] on routes[1].
		Tap(covered.transform.position);
		Assert.False(w.edot[2].GetComponent<Animation>().isPlaying);
		Tap(free.transform.position);
		Assert.True(w.edot[2].GetComponent<Animation>().isPlaying);
		Assert.Equal(free.transform.position, w.lines[0].transform.position);
		Assert.Equal(Level.routes[1], w.lines[1].GetComponent<PlayerDemo>().wayt[0]);
		// The second tap, on a layer-9 secfloor tile, retags lines[7] FinishR and sets rendr on
		// the camera script.
		Tap(free2.transform.position);
		Assert.Equal("FinishR", w.lines[7].tag);
		Assert.True(w.cam3.rendr);
		// All lines stay hidden for 1.25 and are shown, with the round started, by 1.35.
		Engine.Run(1.25f);
		Assert.DoesNotContain(w.lines, l => l.activeSelf);
		Engine.Run(0.1f);
		Assert.All(w.lines, l => Assert.True(l.activeSelf));
		Assert.True(ScoreManager.sm.started);
	}

	/// <summary>
	/// Gives the tile a 3D BoxCollider, unlike the 2D colliders on the line pieces.
	/// </summary>
	static GameObject Tile(string tag, int layer, Vector3 at)
	{
		GameObject g = new GameObject("tile") { tag = tag, layer = layer };
		g.transform.position = at;
		g.AddComponent<BoxCollider>();
		return g;
	}

	// Wires a tutorial by the field names the three tutorial scripts share.
	static T Tuto<T>(bool round = false) where T : MonoBehaviour, new()
	{
		T t = null;
		Scene(() =>
		{
			t = Add<T>("tutorial");
			// round marks a round as already started, for the tutorials that must stay hidden
			// during one.
			Score().started = round;
			Slider blues = Add<Slider>("blue progress"), bla = Add<Slider>("dark progress");
			// Blue at 0.5 of a max of 3 and dark at 0.25 are the values each tutorial must restore
			// when it closes.
			blues.maxValue = 3;
			blues.value = 0.5f;
			bla.value = 0.25f;
			// Makes seven images with fill 0, the first one hidden, and eight pages of which only
			// page 3 is shown.
			object[] values = {
				Enumerable.Range(0, 7).Select(i => { Image m = Add<Image>("tuto image " + i, i != 0); m.fillAmount = 0; return m; }).ToArray(),
				blues, bla, Enumerable.Range(0, 8).Select(i => { GameObject g = new GameObject("page " + i); g.SetActive(i == 3); return g; }).ToArray(),
				Add<Text>("tuto text"), Add<Text>("tuto text 2") };
			string[] names = { "bimas", "blues", "bla", "tutos", "ttext", "ttext2" };
			// GetField returns null for a name the tutorial type lacks, and ?. then skips it, so
			// one builder serves all three types.
			for (int i = 0; i < names.Length; i++) typeof(T).GetField(names[i])?.SetValue(t, values[i]);
		});
		return t;
	}

	[Fact]
	public void TutorialShowsOnceInTurkishStepsItsPagesAndRestoresTheLevel()
	{
		// LangState 1 selects the Turkish texts, and From 1 lets the tutorial open.
		PlayerPrefs.SetInt("LangState", 1);
		PlayerPrefs.SetInt("From", 1);
		Tutorial t = Tuto<Tutorial>();
		// While it is open, the tutorial mutes audio. Each CloseTutoria steps to the next text,
		// and the third closes it: audio goes back to 1, blues to 0.5, the first image is hidden
		// and white again, and Lvl11 is set.
		Engine.Run(0.6f);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(t.bimas[0].gameObject.activeSelf);
		Assert.Equal("şekle göre en uygun noktayı belirleyin", t.ttext.text);
		Engine.Run(1);
		t.CloseTutoria();
		Engine.Run(2);
		Assert.Equal("şekil üzerinde daha çok alan kapsayın", t.ttext.text);
		t.CloseTutoria();
		Engine.Run(2);
		Assert.Equal("ve bölümü tamamlamak için çemberi doldurun", t.ttext.text);
		t.CloseTutoria();
		Engine.Run(1);
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(0.5f, t.blues.value);
		Assert.False(t.bimas[0].gameObject.activeSelf);
		Assert.Equal(Color.white, t.bimas[0].color);
		Assert.Equal(1, PlayerPrefs.GetInt("Lvl11"));

		// With Lvl11 already set, a second visit from the same place shows nothing and leaves
		// audio on.
		PlayerPrefs.SetInt("From", 1);
		t = Tuto<Tutorial>();
		Engine.Run(1);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(t.bimas[0].gameObject.activeSelf);
	}

	[Fact]
	public void LaterTutorialsWaitForNoRoundAndStoreTheirOwnSeenFlag()
	{
		// During a round, TutoSec shows nothing: audio stays on and its text stays null.
		TutoSec s = Tuto<TutoSec>(round: true);
		Engine.Run(1);
		Assert.Equal(1, AudioListener.volume);
		Assert.Null(s.ttext2.text);

		s = Tuto<TutoSec>();
		Engine.Run(1);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("put 2 dots", s.ttext2.text);
		// The first close moves the blue slider to 2. The second close saves tutos and restores
		// both sliders and the volume.
		s.CloseTutoria();
		Engine.Run(4);
		Assert.Equal(2, s.blues.value);
		s.CloseTutoria();
		Engine.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("tutos"));
		Assert.Equal(0.5f, s.blues.value);
		Assert.Equal(0.25f, s.bla.value);
		Assert.Equal(1, AudioListener.volume);

		// TutoThird follows the same steps with its own text and its own flag, tutot.
		TutoThird t = Tuto<TutoThird>();
		Engine.Run(1.1f);
		Assert.Equal("put 3 dots", t.ttext2.text);
		t.CloseTutoria();
		Engine.Run(6);
		t.CloseTutoria();
		Engine.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("tutot"));
		Assert.Equal(0.5f, t.blues.value);
	}

	// The store's controller lives as long as the game does; each test is a new run of the game.
	static IAPManager Shop()
	{
		// Sets to null every non-public static field of IAPManager whose name starts with m_, so
		// nothing from an earlier run carries over.
		foreach (FieldInfo f in typeof(IAPManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.Name.StartsWith("m_"))) f.SetValue(null, null);
		IAPManager iap = null;
		Scene(() =>
		{
			iap = Add<IAPManager>("store");
			iap.mLvlSc = Add<MLvls>("menu");
			iap.mLvlSc.iapt = Add<Text>("store message");
			iap.Packg3 = new GameObject("pack 3");
			iap.BuyPackg3 = new GameObject("buy pack 3");
			// The play button starts locked, so the test can see a purchase unlock it.
			iap.p3f = Add<Button>("play pack 3");
			iap.p3f.interactable = false;
		});
		Engine.Step();
		return iap;
	}

	[Fact]
	public void BuyingPackageThreeUnlocksItOnlyWhenPaid()
	{
		IAPManager iap = Shop();
		Assert.False(iap.Packg3.activeSelf);
		Assert.True(iap.BuyPackg3.activeSelf);
		// The store stub declines purchases until PayForTest(true) is called, so this first buy
		// unlocks nothing.
		iap.BuyPackage3();
		Assert.Equal(0, PlayerPrefs.GetInt("pack3"));
		Assert.False(iap.Packg3.activeSelf);
		Assert.False(iap.p3f.interactable);

		// Once paid, the pack is saved, shown and playable, the buy button is hidden and the
		// message is set.
		UnityPurchasing.PayForTest(true);
		iap.BuyPackage3();
		Assert.Equal(1, PlayerPrefs.GetInt("pack3"));
		Assert.True(iap.Packg3.activeSelf);
		Assert.False(iap.BuyPackg3.activeSelf);
		Assert.True(iap.p3f.interactable);
		Assert.Equal("package 3 purchased", iap.mLvlSc.iapt.text);
	}

	[Fact]
	public void AStoreThatIsNotReadySaysSoAndRestoringNeedsAnApplePlatform()
	{
		PlayerPrefs.SetInt("LangState", 1);
		// Initialisation fails here, so even with payment on, the buy only shows the Turkish
		// message and saves nothing.
		UnityPurchasing.PayForTest(true, failInit: true);
		IAPManager iap = Shop();
		iap.BuyPackage3();
		Assert.Equal("internet bağlantısı yok", iap.mLvlSc.iapt.text);
		Assert.Equal(0, PlayerPrefs.GetInt("pack3"));

		Engine.Reset();
		// A pack saved in an earlier run shows as owned as soon as the store scene loads.
		PlayerPrefs.SetInt("pack3", 1);
		iap = Shop();
		Assert.True(iap.Packg3.activeSelf);
		Assert.False(iap.BuyPackg3.activeSelf);
		Assert.True(iap.p3f.interactable);
		// Here restoring only logs that the platform is not supported.
		iap.RestorePurchases();
		Assert.Contains(Debug.log, l => l.Contains("Not supported on this platform"));
	}

	[Fact]
	public void PackCompletedTextInEnglishAndTurkish()
	{
		langtr l = null;
		// The same builder is loaded twice: the second Scene call replaces the first scene, and
		// LangState 1 switches the text to Turkish.
		System.Action build = () => { l = Add<langtr>("pack done"); l.packn = 2; l.lvlcot = Add<Text>("text"); };
		Scene(build);
		Engine.Step();
		Assert.Equal("package 2 completed", l.lvlcot.text);
		PlayerPrefs.SetInt("LangState", 1);
		Scene(build);
		Engine.Step();
		Assert.Equal("paket 2 tamamlandı", l.lvlcot.text);
	}

	[Fact]
	public void KeptAcrossScenes()
	{
		// DontDest should keep music when MenuLvls replaces the scene, while board is removed. No
		// step follows, so the test expects the load to have happened before the checks run.
		Scene(() => { Add<DontDest>("music"); new GameObject("board"); });
		Engine.Step();
		SceneManager.LoadScene("MenuLvls");
		Assert.NotNull(GameObject.Find("music"));
		Assert.Null(GameObject.Find("board"));
	}
}
