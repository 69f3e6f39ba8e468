/*
 * Checks the rules around a round of the level: what a tap may do, where the computer may place
 * markers, how the bars decide a round and a match, and what escape, restart, camera shake, fades
 * and pause do. Each test starts from Load or Decide on a reset engine. Tests that need a second
 * fresh run call Engine.Reset themselves before loading again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundRules : LevelBase
{
	[Fact]
	public void ANonPlableTapShakesTheCameraAndKeepsTheTurn()
	{
		Load();
		Engine.Run(1);
		Vector3 rest = Camera.main.transform.position;
		// A tap on the non-playable object moves the camera, places no marker and leaves dPrevs[0]
		// full.
		Tap(Level.nonPlable.transform.position);
		Assert.NotEqual(rest, Camera.main.transform.position);
		Assert.False(T.edott[2].activeSelf);
		Assert.Equal(1, T.dPrevs[0].fillAmount);
		// The turn is kept: half a unit of time later, a playable tap still places edott[2].
		Engine.Run(0.5f);
		Vector3 a = Free("secfloor", "Floor2");
		Tap(a);
		Assert.Equal(a, T.edott[2].transform.position);
	}

	[Fact]
	public void TheComputerKeepsAwayFromItsEarlierMarkers()
	{
		Load();
		Engine.Run(1);
		Vector3 first = T.edott[0].transform.position;
		Tap(Free("secfloor", "Floor2"));
		// Nearest dots first: without the distance rule the pick would land beside the first marker.
		T.EDotPosit = T.EDotPosit.OrderBy(d => Vector3.Distance(d.transform.position, first)).ToList();
		Engine.Run(1.1f);
		Vector3 second = T.edott[1].transform.position;
		Assert.True(Vector3.Distance(second, first) > 1.85f);

		Tap(Free("trfloor", "Floor2"));
		// Dots are sorted by their distance to the nearer of the two markers, so the first
		// candidates are the worst for the spacing rule; the third pick must still be over 1.85
		// from both.
		T.EDotPosit = T.EDotPosit.OrderBy(d => System.Math.Min(Vector3.Distance(d.transform.position, first), Vector3.Distance(d.transform.position, second))).ToList();
		Engine.Run(1.1f);
		Vector3 third = T.edott[4].transform.position;
		Assert.True(Vector3.Distance(third, first) > 1.85f && Vector3.Distance(third, second) > 1.85f);
	}

	[Fact]
	public void ARoundIsWonOrLostOnlyByMoreThanTheMargin()
	{
		// A gap of 0.01 (0.505 against 0.495) is a draw: both blinks play, ims[2] stands at 0.5,
		// and neither lvl1 nor RRow moves. A gap of 0.014 either way decides the round, so the
		// margin lies between these two values.
		Decide(0.505f, 0.495f);
		Assert.True(Sm.ResultBlink[0].isPlaying && Sm.ResultBlink[1].isPlaying);
		Assert.Equal(0.5f, Sm.ims[2].fillAmount);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(0, PlayerPrefs.GetInt("RRow"));

		// A loss plays only ResultBlink[1] and sets csb to 1.
		Decide(0.493f, 0.507f);
		Assert.False(Sm.ResultBlink[0].isPlaying);
		Assert.True(Sm.ResultBlink[1].isPlaying);
		Assert.Equal(1, PlayerPrefs.GetFloat("csb"));

		Decide(0.507f, 0.493f);
		Assert.True(Sm.ResultBlink[0].isPlaying);
		Assert.False(Sm.ResultBlink[1].isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl1"));
	}

	[Fact]
	public void TheMatchEndsWhenTheWinsReachTheRoundCount()
	{
		// From lvl1 at 2, one more win makes 3, which ends the match: CItems[1] shows instead of
		// CItems[4], Compl is set, and ResultBlink[2] plays after 2.
		PlayerPrefs.SetInt("lvl1", 2);
		Decide(0.6f, 0.4f);
		Assert.True(Sm.CItems[1].activeSelf);
		Assert.False(Sm.CItems[4].activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Compl"));
		Engine.Run(2);
		Assert.True(Sm.ResultBlink[2].isPlaying);

		// A second fresh run in the same test. In two-player mode the same win shows CItems[4] and
		// resets lvl1 to 0 instead.
		Engine.Reset();
		PlayerPrefs.SetInt("Multi", 1);
		PlayerPrefs.SetInt("lvl1", 2);
		Decide(0.6f, 0.4f);
		Assert.False(Sm.CItems[1].activeSelf);
		Assert.True(Sm.CItems[4].activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl1"));
	}

	[Fact]
	public void EscapeOnceGoesToTheMenuAndTwiceQuits()
	{
		Load();
		// One escape leads to MenuLvls within 0.5. On a new run, a second escape within five steps
		// quits instead.
		Engine.Press(KeyCode.Escape);
		Engine.Run(0.5f);
		Assert.Equal("MenuLvls", Active);

		Engine.Reset();
		Load();
		Engine.Press(KeyCode.Escape);
		Engine.Step(5);
		Engine.Press(KeyCode.Escape);
		Engine.Step();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RestartReloadsTheLevelAndNextPackStoresThePack()
	{
		Load();
		ScoreManager old = Sm;
		// RestartLvl must reload the same level with a new ScoreManager within 0.5.
		old.LoadScene("RestartLvl");
		Engine.Run(0.5f);
		Assert.NotSame(old, Sm);
		Assert.Equal(Level.Name, Active);

		// LoadNextPack(2) keeps the level until 2.1, reaches MenuLvls by 2.3 and stores 2 under s.
		Sm.LoadNextPack(2);
		Engine.Run(2.1f);
		Assert.Equal(Level.Name, Active);
		Engine.Run(0.2f);
		Assert.Equal("MenuLvls", Active);
		Assert.Equal(2, PlayerPrefs.GetInt("s"));
	}

	[Fact]
	public void TheCameraShakesOnceAtATimeFadesAndMutesWhilePaused()
	{
		Load();
		Vector3 rest = Camera.main.transform.position;
		// A second Shake three steps after the first must still leave the camera back at rest
		// after 0.5.
		Sm.Shake();
		Engine.Step(3);
		Sm.Shake();
		Engine.Run(0.5f);
		Assert.Equal(rest, Camera.main.transform.position);

		// StartFlow must put lvlpr's alpha at 0 at once, and EndFlow must fade sr to alpha 0 or
		// below within 0.6.
		Sm.cam.StartFlow();
		Assert.Equal(0, Level.draw.lvlpr.canvasRenderer.GetAlpha());
		Sm.cam.EndFlow();
		Engine.Run(0.6f);
		Assert.True(Level.draw.sr.color.a <= 0);

		// Pausing mutes the AudioListener, and unpausing restores volume 1.
		Engine.Pause(true);
		Assert.Equal(0, AudioListener.volume);
		Engine.Pause(false);
		Assert.Equal(1, AudioListener.volume);
	}
}
