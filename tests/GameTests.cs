/*
 * Plays the game through the host's commands and checks the scene, the game scripts' static
 * fields, the saved prefs and the captured console output. The constructor puts static fields,
 * input, time and the prefs file back to a launch state and points Console at a fresh writer, so
 * Count sees only this test's lines. Most tests start a game with Play and pass each command
 * through Run, which fails the test at once when a command answers with an error instead of a
 * status line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the host's commands; the game's static state starts afresh, as at a launch.
public class GameTests {
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		// Clears the prefs and rewrites the file, so Best, Last and Sounds saved by an earlier
		// test are gone.
		PlayerPrefs.DeleteAll();
		Controler_cristal.Status_Finish = true;
		Control_arcanoid.X2 = false;
		Control_arcanoid.Balls_Mass.Clear();
		StaticParams.isSound = true;
		Time.timeScale = 1;
		Application.isQuitting = false;
		Input.mouseHeld = false;
		Social.Active = null;
		System.Console.SetOut(output);
	}

	static void Run(params string[] commands) {
		foreach (string command in commands) {
			Assert.StartsWith("score", Program.Run(command));
		}
	}

	static void Play() {
		Program.Launch();
		// wait 1.1 runs 55 frames, past the point after which the first ball appears.
		Run("click Play", "wait 1.1");
	}

	static string Score() {
		return Game_Controller.TextS[0].text;
	}

	static List<Transform> Rows() {
		return GameObject.Find("Cristal_Go_transform").transform.Cast<Transform>().ToList();
	}

	static int Crystals() {
		return Rows().Sum(row => row.Cast<Transform>().Count());
	}

	static Ball FirstBall() {
		return Control_arcanoid.Balls_Mass[0].GetComponent<Ball>();
	}

	static void Catch(string tag) {
		// The prefab is outside the scene, so a copy is instantiated for the trigger to find by
		// its tag, and the paddle named arcanoid receives it.
		Object.Instantiate(Ball.Bonus_GO_S.First(b => b.tag == tag));
		Run("trigger arcanoid " + tag);
	}

	int Count(string line) {
		// The argument is a regular expression, matched over all output so far.
		return Regex.Matches(output.ToString(), line).Count;
	}

	[Fact]
	public void MenuAtLaunchRestoresScoresAndSoundAndShowsTheLeaderboard() {
		PlayerPrefs.SetInt("Best", 50);
		PlayerPrefs.SetInt("Last", 20);
		PlayerPrefs.SetInt("Sounds", 1);
		Program.Launch();
		Assert.Equal(Screen.width / 30, Game_Controller.TextS[0].fontSize);
		Assert.Equal("50", Game_Controller.TextS[5].text);
		Assert.Equal("20", Game_Controller.TextS[6].text);
		Assert.False(StaticParams.isSound);
		Assert.Equal("SoundsOff", GameObject.Find("Sounds").GetComponent<Button>().image.sprite.name);
		Assert.Equal(4, Count("analytics (session|event|screen Game)"));
		Assert.Equal(1, Count("leaderboard YOUR_LEADERBOARD_ID: 50"));
	}

	[Fact]
	public void SoundButtonSwitchesTheSoundAndKeepsIt() {
		Program.Launch();
		Run("click Sounds");
		Assert.False(StaticParams.isSound);
		Assert.Equal(1, PlayerPrefs.GetInt("Sounds"));
		Assert.Equal("SoundsOff", GameObject.Find("Sounds").GetComponent<Button>().image.sprite.name);
		Run("click Play");
		Assert.Equal(0, Count("sound boom"));
	}

	[Fact]
	public void RatingButtonShowsTheLeaderboardWithTheBestScore() {
		Program.Launch();
		PlayerPrefs.SetInt("Best", 70);
		Run("click Rating_button");
		Assert.Equal(1, Count("leaderboard YOUR_LEADERBOARD_ID: 70"));
	}

	[Fact]
	public void PlayStartsAGameWithABallAfterASecond() {
		Program.Launch();
		// The paddle is moved off centre to check that the ball's arrival puts it back at x 0.
		Scene.Paddle.transform.position = new Vector3(2, -4, 0);
		Run("click Play", "wait 0.9");
		Assert.Equal("0", Score());
		Assert.Equal(0.15f, Controler_cristal.speedS);
		Assert.Empty(Control_arcanoid.Balls_Mass);
		Assert.False(Scene.Paddle.activeSelf);
		while (Control_arcanoid.Balls_Mass.Count == 0) {
			Run("wait 0.02");
		}
		Assert.Equal("Ball", Control_arcanoid.Balls_Mass.Single().tag);
		Assert.True(Scene.Paddle.activeSelf);
		Assert.Equal(0, Scene.Paddle.transform.position.x);
		List<Transform> rows = Rows();
		Assert.Equal(5, rows.Count);
		Assert.Equal(new[] { false, false, false, false, true }, rows.OrderBy(r => r.position.y).Select(r => r.gameObject.GetComponent<Line_move>().last_line));
	}

	[Fact]
	public void PaddleFollowsTheHeldMouseOnly() {
		Play();
		Run("mouse 360");
		// ScreenToWorldPoint gives (360 - 240) × 10 / 800 = 1.5.
		Assert.Equal(1.5f, Scene.Paddle.transform.position.x, 3);
		Run("mouse up");
		Input.mousePosition = new Vector3(0, 0, 0);
		Run("wait 0.1");
		Assert.Equal(1.5f, Scene.Paddle.transform.position.x, 3);
	}

	[Fact]
	public void BallIsNeverTooFlatAndKeepsItsSpeedInBounds() {
		Play();
		Rigidbody2D body = FirstBall().gameObject.GetComponent<Rigidbody2D>();
		// A fast, nearly flat velocity: one frame later its vertical share must reach
		// MinimumVerticalMovement and its speed lie within Scene's 7 to 10, with 10.001 allowing
		// for float rounding.
		body.velocity = new Vector2(30, 0.01f);
		Run("wait 0.02");
		Assert.InRange(body.velocity.y / body.velocity.magnitude, FirstBall().MinimumVerticalMovement, 1);
		Assert.InRange(body.velocity.magnitude, 7, 10.001f);
		body.velocity = new Vector2(0, -1);
		Run("wait 0.02");
		// A slow ball is brought up to MinimumSpeed, 7.
		Assert.Equal(7, body.velocity.magnitude, 3);
	}

	[Fact]
	public void BallBreaksCrystalsForPoints() {
		Play();
		int crystals = Crystals();
		// Three hits score 15 yet remove only two crystals, since the yellow one survives its
		// first hit with its collider on.
		Run("collide Ball Crista_g", "collide Ball Crista_p", "collide Ball Crista_y");
		Assert.Equal("15", Score());
		Assert.Equal(crystals - 2, Crystals());
		Assert.True(GameObject.Find("Crista_y").GetComponent<BoxCollider2D>().enabled);
		Run("collide Ball Cristal_double");
		Assert.Equal(crystals - 3, Crystals());
		// The first two sound lines of the output are passed over; the rest must be the four hits'
		// sounds in order.
		Assert.Equal(new[] { "boom", "boom", "yellow", "double" }, Regex.Matches(output.ToString(), "sound (\\w+)").Skip(2).Select(m => m.Groups[1].Value));
		Run("collide Ball Crista_b");
		Assert.Equal("20", Score());
		GameObject bonus = Scene.BonusTags.SelectMany(GameObject.FindGameObjectsWithTag).Single();
		// Exactly one bonus has dropped, and its tag leaves the pool unless it is Bonus_Ball,
		// which stays, so the pool holds 9 or 10.
		Assert.Equal(bonus.tag == "Bonus_Ball" ? 10 : 9, Ball.Bonus_GO_S.Count);
		Assert.DoesNotContain(Ball.Bonus_GO_S, b => b.tag == bonus.tag && bonus.tag != "Bonus_Ball");
		// Each round adds a fresh Crista_b so that a hit always finds one, and after 30 drops
		// Bonus_Ball is still in the pool.
		for (int i = 0; i < 30; i++) {
			new GameObject("Crista_b");
			Run("collide Ball Crista_b");
		}
		Assert.Contains(Ball.Bonus_GO_S, b => b.tag == "Bonus_Ball");
	}

	[Fact]
	public void CrystalsScoreDoubleWhileX2() {
		Play();
		Control_arcanoid.X2 = true;
		Run("collide Ball Crista_g", "collide Ball Crista_p", "collide Ball Crista_b");
		Assert.Equal("40", Score());
	}

	[Fact]
	public void BonusesTakeEffectAndRevertAfterTheirTime() {
		Play();
		// Each catch sets its value over the previous one, so the paddle's scale goes from 0.9 to
		// 1.2 and then to 0.7.
		Catch("Bonus_Ap");
		Assert.Equal(1.2f, Scene.Paddle.transform.localScale.x);
		Catch("Bonus_Am");
		Assert.Equal(0.7f, Scene.Paddle.transform.localScale.x);
		Catch("Bonus_Bp");
		Assert.Equal(1, FirstBall().transform.localScale.x);
		Catch("Bonus_Bm");
		Assert.Equal(0.4f, FirstBall().transform.localScale.x);
		Catch("Bonus_Cp");
		Assert.Equal(0, Controler_cristal.speedS);
		Catch("Bonus_Cm");
		Assert.Equal(-0.1f, Controler_cristal.speedS);
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Catch("Bonus_Sp");
		Assert.Equal((1.5f, 9f), (music.pitch, FirstBall().MinimumSpeed));
		Catch("Bonus_Sm");
		Assert.Equal((0.5f, 4f), (music.pitch, FirstBall().MinimumSpeed));
		Catch("Bonus_X2");
		Assert.True(Control_arcanoid.X2);
		Catch("Bonus_Ball");
		// Frames after the catch let the extra ball appear, making two, while the caught copies
		// have left the scene.
		Run("wait 0.2");
		Assert.Equal(2, Control_arcanoid.Balls_Mass.Count);
		Assert.Empty(Scene.BonusTags.SelectMany(GameObject.FindGameObjectsWithTag));
		// At 5 seconds (0.2 + 4.8) the crystal speed is back to 0.15 but X2 is still on; after 5
		// more seconds X2 and the other bonuses have reverted.
		Run("wait 4.8");
		Assert.Equal(0.15f, Controler_cristal.speedS);
		Assert.True(Control_arcanoid.X2);
		Run("wait 5");
		Assert.False(Control_arcanoid.X2);
		Assert.Equal(0.9f, Scene.Paddle.transform.localScale.x);
		Assert.Equal((1f, 7f, 0.7f), (music.pitch, FirstBall().MinimumSpeed, FirstBall().transform.localScale.x));
	}

	[Fact]
	public void CaughtBonusReturnsToThePoolAfterItsTime() {
		Play();
		// Only Bonus_X2 is left in the pool, so the next hit has to drop it.
		Ball.Bonus_GO_S.RemoveAll(b => b.tag != "Bonus_X2");
		Run("collide Ball Crista_b");
		Assert.Empty(Ball.Bonus_GO_S);
		// wait 10.1 runs 505 frames, past the time after which the caught bonus goes back to the
		// pool.
		Run("trigger arcanoid Bonus_X2", "wait 10.1");
		Assert.Equal("Bonus_X2", Ball.Bonus_GO_S.Single().tag);
	}

	[Fact]
	public void RowsDescendAndTheTopRowBringsTheNext() {
		Program.Launch();
		Run("wait 1");
		Assert.Empty(Rows());
		Run("click Play", "wait 1.1");
		Transform top = Rows().Single(r => r.gameObject.GetComponent<Line_move>().last_line);
		// 3.4 is one step of 0.6 above the highest line, 2.8.
		Assert.Equal(3.4f, top.position.y, 1);
		Assert.Equal(6, Rows().Count);
		float y = top.position.y;
		Run("wait 1");
		// One second is 50 frames of 0.02 s, and the row falls 0.15, Scene's crystal speed, in
		// that second.
		Assert.Equal(y - 0.15f, top.position.y, 2);
		foreach (Transform crystal in top) {
			// Destroy with no delay takes effect at the end of the next frame.
			Object.Destroy(crystal.gameObject);
		}
		Run("wait 0.1");
		Transform next = Rows().Single(r => r.gameObject.GetComponent<Line_move>().last_line);
		Assert.Equal(3.4f, next.position.y, 1);
		Assert.DoesNotContain(top, Rows());
	}

	[Fact]
	public void BottomDestroysUntaggedCrystalsForAPenalty() {
		Play();
		int crystals = Crystals();
		// A crystal reaching the bottom costs 20 points, while the ball reaching it costs nothing
		// and is kept.
		Run("trigger Down Crista_g");
		Assert.Equal("-20", Score());
		Assert.Equal(crystals - 1, Crystals());
		Run("trigger Down Ball");
		Assert.Equal("-20", Score());
		Assert.Single(Control_arcanoid.Balls_Mass);
	}

	[Fact]
	public void LastBallLostEndsTheGame() {
		Play();
		GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1.5f;
		// Crista_p gives 10, so losing the only ball records 10 as both best and last, shown and
		// saved.
		Run("collide Ball Crista_p", "trigger Ball Down");
		Assert.Equal(("10", "10"), (Game_Controller.TextS[5].text, Game_Controller.TextS[6].text));
		Assert.Equal((10, 10), (PlayerPrefs.GetInt("Best"), PlayerPrefs.GetInt("Last")));
		Assert.True(Controler_cristal.Status_Finish);
		Assert.False(Scene.Paddle.activeSelf);
		Assert.Equal("logo_anim", GameObject.Find("Logo").GetComponent<Animator>().state);
		Assert.Equal("Ui_top_end", GameObject.Find("Ui_top").GetComponent<Animator>().state);
		Assert.NotNull(GameObject.Find("Play"));
		Assert.Equal(1, GameObject.Find("Music").GetComponent<AudioSource>().pitch);
		Assert.Equal(0, Crystals());
		Assert.Equal(0, Count("interstitial shown"));
	}

	[Fact]
	public void LowerScoreKeepsTheBestAndEverySecondGameOverShowsAnInterstitial() {
		PlayerPrefs.SetInt("Best", 10);
		Play();
		// Two game overs: the second scores 0, so Best keeps its 10, and the second one brings the
		// single interstitial.
		Run("trigger Ball Down", "click Play", "wait 1.1", "trigger Ball Down");
		Assert.Equal(("10", "0"), (Game_Controller.TextS[5].text, Game_Controller.TextS[6].text));
		Assert.Equal(10, PlayerPrefs.GetInt("Best"));
		Assert.Equal(1, Count("interstitial shown"));
	}

	[Fact]
	public void OneOfSeveralBallsLostLeavesTheGameOn() {
		Play();
		Catch("Bonus_Ball");
		Catch("Bonus_Ball");
		// Two bonus catches give three balls, and losing two of them leaves the game on with one.
		Run("wait 0.2", "trigger Ball Down", "trigger Ball Down", "wait 0.2");
		Assert.False(Controler_cristal.Status_Finish);
		Assert.Single(Control_arcanoid.Balls_Mass);
		Run("wait 2");
		Assert.Single(GameObject.FindGameObjectsWithTag("Ball"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
		Run("trigger Ball Down");
		Assert.True(Controler_cristal.Status_Finish);
	}

	[Fact]
	public void KeysPauseResumeAndQuitOnlyFromTheMenu() {
		Play();
		// Escape during a game does not quit, and w pauses the game by setting timeScale to 0.
		Run("key Escape");
		Assert.False(Application.isQuitting);
		Run("key w");
		Assert.Equal(0, Time.timeScale);
		Transform row = Rows()[0];
		float y = row.position.y;
		Run("wait 1");
		// With timeScale 0 each frame's deltaTime is 0, so the row stays at exactly the same
		// height.
		Assert.Equal(y, row.position.y);
		Run("key s");
		Assert.Equal(1, Time.timeScale);
		// Once the last ball is lost and the menu is back, Escape quits.
		Run("trigger Ball Down", "key Escape");
		Assert.True(Application.isQuitting);
	}
}
