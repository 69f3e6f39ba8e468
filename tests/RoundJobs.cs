/*
 * Plays the level's rounds end to end. Each test calls Load, moves time on with Engine.Run, taps
 * dots with Tap or PlaceAll, and checks markers, line pieces, bars and saved PlayerPrefs at set
 * times. The rounds covered are against the computer, between two local players, pieces running
 * their routes, stars, scoring and a win, loading the next round, and a turned, mirrored camera.
 * Base's constructor resets the shared static engine before every test, and tests run one at a
 * time, so no state carries between them.
 */
using System.Linq;
using Alrelix;
using UnityEngine;
using Xunit;

public class RoundJobs : LevelBase
{
	[Fact]
	public void RoundAgainstTheComputer()
	{
		Load();
		// Right after loading, only the first star marker is shown.
		Assert.True(T.StarPosit[0].activeSelf);
		Assert.False(T.StarPosit[1].activeSelf);
		// By 0.7 the computer has put edott[0] on one of the first blRand dots, hidden that dot
		// and moved linest[2] onto it; dPrevs[1] then reads 0.667, that is 2/3 checked to three
		// places.
		Engine.Run(0.7f);
		Vector3 first = T.edott[0].transform.position;
		Assert.Contains(Level.dots.Take(T.blRand), d => d.transform.position == first && !d.activeSelf);
		Assert.Equal(first, T.linest[2].transform.position);
		Assert.Equal(0.667f, T.dPrevs[1].fillAmount, 3);

		Vector3 a = Free("secfloor", "Floor");
		Tap(a);
		// The player's tap moves linest[10] onto the tapped dot and makes routes[2] its first
		// waypoint.
		Assert.Equal(a, T.linest[10].transform.position);
		Assert.Equal(Level.routes[2], T.linest[10].GetComponent<PlayerDemo>().wayt[0]);
		Assert.Equal(0.667f, T.dPrevs[0].fillAmount, 3);
		// The computer's next marker must appear between 0.95 and 1.05 after the player's tap.
		Engine.Run(0.95f);
		Assert.False(T.edott[1].activeSelf);
		Engine.Run(0.1f);
		Assert.True(T.edott[1].activeSelf);

		Tap(Free("secfloor", "Floor2"));
		// The second tap's piece, linest[6], gets a three-stop route and the Finish tag.
		Assert.Equal(new[] { Level.routes[0], "FinishR", "EnemySR" }, T.linest[6].GetComponent<PlayerDemo>().wayt);
		Assert.Equal("Finish", T.linest[6].tag);
		Engine.Run(1.1f);
		Assert.True(T.edott[4].activeSelf);

		Tap(Free("trfloor", "Floor2"));
		// The round starts between 0.38 and 0.43 after the last tap. At that point the first
		// star's collider is 1 wide and every piece is hidden, and all pieces show again within
		// 0.6.
		Engine.Run(0.38f);
		Assert.False(Sm.started);
		Engine.Run(0.05f);
		Assert.True(Sm.started);
		Assert.Equal(1f, T.StarPosit[0].GetComponent<BoxCollider2D>().size.x);
		Assert.DoesNotContain(T.linest, p => p.activeSelf);
		Engine.Run(0.6f);
		Assert.All(T.linest, p => Assert.True(p.activeSelf));
	}

	[Fact]
	public void RoundBetweenTwoLocalPlayers()
	{
		// With Multi at 1 there is no computer marker, even after 1.5.
		PlayerPrefs.SetInt("Multi", 1);
		Load();
		Engine.Run(1.5f);
		Assert.False(T.edott[0].activeSelf);
		// Tap i uses dot 15 - i and must move linest[pairs[i]] onto it: dot 15 goes to linest[2],
		// dot 14 to linest[10], and so on.
		int[] pairs = { 2, 10, 8, 6, 4, 0 };
		for (int i = 0; i < 6; i++)
		{
			Vector3 dot = Level.dots[15 - i].transform.position;
			// The second player's middle turn by mouse, which has no touch.
			Tap(dot, i == 2);
			Assert.Equal(dot, T.linest[pairs[i]].transform.position);
			Engine.Run(1.2f);
			// edott[1] is on only from the third tap (i = 2) onward.
			Assert.Equal(i > 1, T.edott[1].activeSelf);
		}
		Assert.All(T.linest, p => Assert.True(p.activeSelf));
		Assert.True(Sm.multi);
	}

	[Fact]
	public void PiecesRunTheirRoutesAndStopAtTheSecondContact()
	{
		Load();
		PlaceAll();
		Transform fwd = T.linest[10].transform, back = T.linest[11].transform;
		// After PlaceAll, wco and bco both stand at 6 and linest[10] has no parent.
		Assert.Null(fwd.parent);
		Assert.Equal(6, Sm.wco);
		Assert.Equal(6, Sm.bco);
		Vector3 start = fwd.position, backStart = back.position;
		Engine.Run(0.5f);
		// The piece covers 0.8 during Run(0.5f), checked to one decimal place, and the two pieces
		// set off in opposite x directions.
		Assert.Equal(0.8f, Vector3.Distance(start, fwd.position), 1);
		Assert.True(fwd.position.x > start.x && back.position.x < backStart.x);

		// After 10 more, both counts are 0 and the piece has made at least two contacts. One of
		// the two result items shows, and an active light fill sits on a hidden dot.
		Engine.Run(10);
		Assert.Equal(0, Sm.wco);
		Assert.Equal(0, Sm.bco);
		Assert.True(T.linest[10].GetComponent<PlayerDemo>().enter >= 2);
		Assert.True(Sm.CItems[4].activeSelf || Sm.CItems[1].activeSelf);
		GameObject fill = Engine.Objects.First(g => g.name == "light fill" && g.activeSelf);
		Assert.Contains(Level.dots, d => !d.activeSelf && d.transform.position == fill.transform.position);
	}

	[Fact]
	public void StarsAreTakenByLinesAndLitOnlyForThePlayer()
	{
		Load();
		Engine.Run(0.7f);
		starCont[] s = T.StarPosit.Select(g => g.GetComponent<starCont>()).ToArray();
		// Each star gets a line of a different tag. After one step, the untagged line leaves star
		// 0 and its part off; EnemyR hides star 1 and shows its part on the star without uıS;
		// Finish hides star 2 and shows its uıS.
		Line("Untagged", s[0]);
		Line("EnemyR", s[1]);
		Line("Finish", s[2]);
		Engine.Step();
		Assert.True(s[0].gameObject.activeSelf);
		Assert.False(s[0].part.activeSelf);
		Assert.False(s[1].gameObject.activeSelf);
		Assert.True(s[1].part.activeSelf);
		Assert.Equal(s[1].transform.position, s[1].part.transform.position);
		Assert.False(s[1].uıS.activeSelf);
		Assert.False(s[2].gameObject.activeSelf);
		Assert.True(s[2].uıS.activeSelf);
	}

	[Fact]
	public void ScoringGrowsTheBarsAndAWinIsSavedAndReported()
	{
		// Signing in and starting RRow at 9 makes this win the tenth in a row, so RRow becomes 10
		// and only ACHIEVEMENT_ID_ROW_10 is reported.
		Social.localUser.Authenticate(ok => { });
		PlayerPrefs.SetInt("RRow", 9);
		Load();
		// With wco 2 and bco 1, the bars read 0.2 and 0.1 after 1, a 2:1 ratio, and the light bar
		// has settled at 0.667 by 4.
		Sm.StartCheck(3);
		Sm.wco = 2;
		Sm.bco = 1;
		Engine.Run(1);
		Assert.Equal(0.2f, Sm.ims[0].fillAmount, 2);
		Assert.Equal(0.1f, Sm.ims[1].fillAmount, 2);
		Engine.Run(3);
		Assert.Equal(0.667f, Sm.ims[0].fillAmount, 2);

		Sm.wco = Sm.bco = 0;
		// With both counts at 0 and the light bar ahead, EndCheck counts a win: ResultBlink[0]
		// plays but not ResultBlink[1], and the value under Sm.cs and RoundT both go to 1.
		Sm.EndCheck();
		Assert.True(Sm.ResultBlink[0].isPlaying);
		Assert.False(Sm.ResultBlink[1].isPlaying);
		Assert.True(Sm.endSW.isPlaying);
		Assert.True(Sm.CItems[4].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(Sm.cs));
		Assert.Equal(10, PlayerPrefs.GetInt("RRow"));
		Assert.Equal(1, PlayerPrefs.GetInt("RoundT"));
		Assert.Equal(new[] { "ACHIEVEMENT_ID_ROW_10" }, Social.reported);
		Engine.Run(2);
		Assert.Equal(1, Sm.procesSli.value);

		// Taking pooledAmount + 1 objects and activating each one must give that many distinct
		// objects, so the pool never hands out an object that is already active.
		GameObject[] fills = Enumerable.Range(0, Sm.pooledAmount + 1).Select(i => { GameObject f = Sm.GetPooledObject(); f.SetActive(true); return f; }).ToArray();
		Assert.Equal(Sm.pooledAmount + 1, fills.Distinct().Count());
	}

	[Fact]
	public void LoadNextCoversTheLevelAndTheNextOneResetsTheDarkBar()
	{
		// A stored csb of 2 shows on the dark slider after loading.
		PlayerPrefs.SetFloat("csb", 2);
		Load();
		Assert.Equal(2, Sm.blackSli.value);
		ScoreManager old = Sm;
		float size = Camera.main.orthographicSize;
		// LoadNext first shrinks the camera and shows CItems[0] while the same ScoreManager stays.
		// By 2.0 the level has reloaded with a new ScoreManager, the dark bar at 0 and From at 0.
		old.LoadNext(Level.Name);
		Engine.Run(1.8f);
		Assert.True(Camera.main.orthographicSize < size);
		Assert.True(old.CItems[0].activeSelf);
		Assert.Same(old, Sm);
		Engine.Run(0.2f);
		Assert.NotSame(old, Sm);
		Assert.Equal(0, Sm.blackSli.value);
		Assert.Equal(0, PlayerPrefs.GetInt("From"));
	}

	[Fact]
	public void ProgressTurnsAndMirrorsTheCameraAndTapsStillLandOnTheDot()
	{
		// A won round in lvl1 and a fixed seed give a repeatable camera turn: a multiple of 45
		// degrees other than 0. Adding 360 before the modulo keeps negative angles in the check.
		PlayerPrefs.SetInt("lvl1", 1);
		Random.InitState(3);
		Load();
		Assert.True(Level.flip.enabled);
		Vector3 r = Camera.main.transform.rotation * Vector3.right;
		float angle = (float)(System.Math.Atan2(r.y, r.x) * 180 / System.Math.PI);
		Assert.Equal(0, (angle + 360) % 45, 2);
		Assert.NotEqual(0, angle, 2);
		Transform bg = Level.draw.bgr.transform;
		// The background turns with the camera and is mirrored: its x scale is -5.625 against a y
		// scale of 10.
		Assert.Equal(-5.625f, bg.localScale.x, 3);
		Assert.Equal(10, bg.localScale.y, 3);
		Assert.Equal(Camera.main.transform.rotation * Vector3.right, bg.rotation * Vector3.right);

		Engine.Run(1);
		// Despite the turn and the mirror, edott[2] must land on the tapped dot.
		Vector3 a = Free("trfloor", "Floor2");
		Tap(a);
		Assert.Equal(a, T.edott[2].transform.position);

		// Two steps after StartCheck, each animated line holds two points, both at its own
		// position.
		Sm.StartCheck(3);
		Engine.Step(2);
		Assert.All(Level.draw.AnimatedLines, l => Assert.Equal(new[] { l.transform.position, l.transform.position }, l.points));
	}
}
