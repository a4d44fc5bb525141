/*
 * Every test plays through Engine.Run with Program's real levels, or with Level1 wrapped to add
 * objects, and reads labels, drawn textures and each object's name and position back from the text
 * that show prints. Run starts at the menu each time, so a game test begins with Play, a click at
 * 500, 500 and two frames, which PlayShowsLoadingThenLoadsTheGame shows loads the game; Crash adds
 * 80 frames with the nose held fully down. The constructor resets the static state the tests
 * share: player prefs, the random seed, the log that Debug.Log writes to and the scores address.
 * Server starts the in-memory score server on a free port and points SCORES_URL at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

//Each job played from the start with typed commands, read from what `show` prints
public class GameTests
{
	const string Play = "click 500 500\nframes 2\n", Crash = Play + "tilt 0 -1 0\nframes 80\n";
	/// <summary>
	/// The score, distance and speed labels are told apart only by their rects, so these prefixes
	/// stop matching if the HUD layout changes.
	/// </summary>
	const string Score = "Label (192, 0, 200, 30) ", Distance = "Label (192, 54, 200, 30) ", Speed = "Label (192, 109, 200, 30) ";
	StringWriter log = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = 1;
		Console.SetError(log);
		Environment.SetEnvironmentVariable("SCORES_URL", null);
	}

	static string Run(string commands, Action level1 = null)
	{
		StringWriter screen = new StringWriter();
		Engine.Run(new Action[] { Program.Level0, level1 ?? Program.Level1 }, new StringReader(commands), screen);
		return screen.ToString();
	}

	/// <summary>
	/// Keeps the rest of each line that starts with start, e.g. the Score prefix on a line ending
	/// in 153 gives 153.
	/// </summary>
	static List<string> Lines(string screen, string start) => screen.Split('\n').Where(l => l.StartsWith(start)).Select(l => l.Substring(start.Length)).ToList();
	static List<float> Numbers(string screen, string start) => Lines(screen, start).Select(float.Parse).ToList();
	//the position of each listed object of that name
	static List<float[]> Vectors(string screen, string start) => Lines(screen, start).Select(l => l.Split('(', ')')[1].Split(", ").Select(float.Parse).ToArray()).ToList();

	static string Server()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		ScoreServer.Start(port);
		string url = "http://localhost:" + port + "/";
		Environment.SetEnvironmentVariable("SCORES_URL", url);
		return url;
	}

	/// <summary>
	/// The hash covers email, name and score in the order the server's add check joins them, then
	/// the shared key; any other order is answered with 403.
	/// </summary>
	static void Post(string url, string email, string name, int score) => new WWW(url + "addscore.php?email=" + email + "&name=" + name + "&score=" + score + "&hash=" + MD5Script.Md5Sum(email + name + score + "YOUR_SECRET_KEY"));

	[Fact]
	public void Md5SumIsTheLowercaseHexHash() => Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Script.Md5Sum("abc"));

	[Fact]
	public void MenuShowsItsButtonsAndStoresTheFirstStart()
	{
		string screen = Run("frames 1\nshow\n");
		Assert.Equal(new[] { "background", "playBut", "leaderBut", "instructBut" }, Lines(screen, "DrawTexture ").Select(l => l.Split(") ")[1]));
		Assert.Equal(3, Lines(screen, "Button ").Count);
		Assert.Equal("Goggles", PlayerPrefs.GetString("playerName"));
		Assert.Equal(1, PlayerPrefs.GetFloat("volume"));
	}

	[Fact]
	public void InstructionsScrollWithAFingerThenBackAndEscapeQuits()
	{
		string screen = Run("click 500 700\nframes 1\nshow\ntouch 100 100\nframes 1\ntouch 100 300\nframes 1\nrelease\nframes 1\nshow\nclick 900 50\nframes 2\nshow\nkey Escape\nframes 1\nshow\n");
		// A finger moving from y 100 to 300 shifts the texture's y from 192 to -8, the same 200
		// points the other way.
		Assert.Equal(new[] { "192, 819.2, 1228.8) instructionsTex1", "-8, 819.2, 1228.8) instructionsTex1" }, Lines(screen, "DrawTexture (51.2, ").Where(l => l.EndsWith("Tex1")));
		string[] shows = screen.Split("Menu (0.0, 0.0, 0.0)\n");
		Assert.DoesNotContain("instructionsContainer", shows[2]);
		Assert.Contains("playBut", shows[2]);
		// Escape quit, so Run stopped reading commands and the last show printed nothing.
		Assert.Equal("", shows[3]);
	}

	[Fact]
	public void PlayShowsLoadingThenLoadsTheGame()
	{
		string[] shows = Run("click 500 500\nframes 1\nshow\nframes 1\nshow\n").Split("Menu (0.0, 0.0, 0.0)\n");
		Assert.Contains("Label (442, 339, 160, 60) Loading...", shows[0]);
		Assert.Contains("Player (0.0, 60.0, 2.0)", shows[1]);
	}

	[Fact]
	public void TiltOrJoystickSteersDivingGainsClimbingStalls()
	{
		string screen = Run(Play + "show\ntilt 0 -1 0\nframes 10\nshow\ntilt 0 1 0\nframes 60\nshow\nframes 60\nshow\n");
		List<float> speed = Numbers(screen, Speed);
		// speed[0] is after Play, speed[1] after ten frames diving and speed[2] after sixty frames
		// with the nose fully up, by then under the stall line of 30.
		Assert.True(speed[1] > speed[0] && speed[2] < 30);
		Assert.Contains("Stall! Tilt down!", screen);
		Assert.True(Vectors(screen, "Player ")[3][1] < Vectors(screen, "Player ")[2][1]); //stalled, it sinks with the nose held up

		string options = "click 950 200\nframes 1\nclick 100 {0}\nframes 1\nkey Escape\nframes 1\n";
		// The pad spans 700 to 950 across and 30 to 280 up, centred on 825, 155: a touch at 950,
		// 280 gives stick (1, 1), a climb to the right, and one at 825, 280 gives (0, 1), a dive
		// once Y is inverted.
		screen = Run(Play + string.Format(options, 190) + "touch 950 280\nframes 10\nshow\nrelease\n" + string.Format(options, 245) + "touch 825 280\nframes 10\nshow\n");
		List<float[]> glider = Vectors(screen, "Player ");
		Assert.True(glider[0][0] > 0 && glider[0][1] > 60);
		Assert.True(glider[1][1] < glider[0][1]);
	}

	[Fact]
	public void BlocksPlacePickupsAndPassedBlocksMoveAhead()
	{
		string[] shows = Run(Play + "show\nframes 110\nshow\n").Split(Score);
		Assert.Equal(10, Lines(shows[1], "Ring ").Count);
		Assert.True(Lines(shows[1], "Thermal ").Count + Lines(shows[1], "Boost ").Count > 0);
		// Play leaves the glider at z 2, and at 2 units a frame the 110 more frames bring it to
		// about 222: past the first block's end at 200 but not the second's at 400, so only the
		// block from z 0 has jumped to 1000.
		Assert.Equal(new float[] { 200, 400, 600, 800, 1000 }, Vectors(shows[2], "Block ").Select(v => v[2]).Order());
		Assert.Equal(2, Vectors(shows[2], "Ring ").Count(v => v[2] > 1000));
	}

	[Fact]
	public void RingsScoreBoostsSpeedUpThermalsLift()
	{
		string screen = Run(Play + "frames 8\nshow\nframes 10\nshow\nframes 12\nshow\n", () =>
		{
			Program.Level1();
			BlockScript block = (BlockScript)GameObject.Find("Block").GetComponent(typeof(BlockScript));
			UnityEngine.Object.Instantiate(block.ring, new Vector3(0, 60, 20), Quaternion.identity);
			UnityEngine.Object.Instantiate(block.boost, new Vector3(0, 60, 40), Quaternion.identity);
			// The thermal's box is 200 tall, so centred at y -25 it spans -125 to 75 and takes in
			// the glider flying at 60.
			UnityEngine.Object.Instantiate(block.thermal, new Vector3(0, -25, 70), Quaternion.identity);
		});
		Assert.Contains("sound ringSound volume 1", screen);
		Assert.True(Numbers(screen, Score)[0] >= 10);
		Assert.True(Numbers(screen, Speed)[1] >= 90);
		Assert.Empty(Lines(screen.Split(Score)[2], "Boost (0.0, 60.0, 40.0)"));
		Assert.True(Vectors(screen, "Player ")[2][1] > 60);
	}

	[Fact]
	public void AScoreAboveTheBestIsSavedAndTheBadgeFades()
	{
		PlayerPrefs.SetInt("highScore", 3);
		string screen = Run(Play + "frames 10\nshow\nframes 30\nshow\nframes 30\nshow\n");
		Assert.Equal(Numbers(screen, Score)[2], PlayerPrefs.GetInt("highScore"));
		List<float> alpha = Numbers(screen, "DrawTexture (10, 202, 192, 192) highScoreTex alpha ");
		Assert.True(alpha.Count == 2 && alpha[1] < alpha[0]);
	}

	[Fact]
	public void PauseChangesTheOptionsAndResumeSavesThem()
	{
		string screen = Run(Play + "click 950 200\nframes 1\nclick 100 190\nframes 1\nclick 100 245\nframes 1\nclick 171.2 310\nframes 1\nclick 450 285\nframes 1\nclick 171.2 370\nframes 1\nclick 171.2 430\nframes 1\nclick 171.2 490\nframes 1\nclick 171.2 550\nframes 1\nclick 451.2 210\nframes 1\nframes 5\nshow\nclick 880 600\nframes 5\nshow\n");
		Assert.Contains("Joystick (0.0, 0.0, 0.0) pixelInset (450, 200, 270, 270)", screen);
		Assert.Equal(new object[] { 0, 1, 30f, 55f, 270, 450, 200, 0.5f }, new object[] { PlayerPrefs.GetInt("useMotion"), PlayerPrefs.GetInt("invertY"), PlayerPrefs.GetFloat("joySX"), PlayerPrefs.GetFloat("joySY"), PlayerPrefs.GetInt("joySize"), PlayerPrefs.GetInt("joyPosX"), PlayerPrefs.GetInt("joyPosY"), PlayerPrefs.GetFloat("volume") });
		List<float> distance = Numbers(screen, Distance);
		Assert.True(distance[0] < 5 && distance[1] > distance[0]); //still while paused, flying on after Resume

		Assert.Contains("playBut", Run(Play + "click 950 200\nframes 1\nclick 880 400\nframes 2\nshow\n"));
		Assert.Equal("", Run(Play + "click 950 200\nframes 1\nclick 880 250\nframes 1\nshow\n"));
	}

	[Fact]
	public void RestartReloadsTheLevel()
	{
		List<float> distance = Numbers(Run(Play + "frames 30\nshow\nclick 950 50\nframes 2\nshow\n"), Distance);
		// Play leaves distance at 2 and thirty frames at 2 units each add 60; after restart the
		// reloaded level starts again near 0.
		Assert.True(distance[0] > 60 && distance[1] <= 2);
	}

	[Fact]
	public void AtTheGroundTheGliderCrashesThenGameOver()
	{
		// Game Over is not shown yet right after the crash and is shown 31 frames later, longer
		// than GliderScript's one-second wait of 30 fixed steps.
		string[] shows = Run(Play + "tilt 0 -1 0\nframes 50\nshow\nframes 31\nshow\nkey Escape\nframes 2\nshow\n").Split(Score);
		Assert.Contains("Player (0.0, 0.0", shows[1]);
		Assert.DoesNotContain("Game Over", shows[1]);
		Assert.Contains("Game Over", shows[2]);
		Assert.Contains("High Score: " + PlayerPrefs.GetInt("highScore"), shows[2]);
		Assert.Contains("playBut", shows[2].Split("Music")[1]);
	}

	[Fact]
	public void GameOverPostsTheHighScoreOnceWhenAnEmailIsSet()
	{
		Server();
		Run(Crash);
		Assert.Contains("No email address, skipping score posting", log.ToString());
		PlayerPrefs.SetString("email", "ace@example.com");
		PlayerPrefs.SetString("playerName", "Ace");
		string screen = Run(Crash + "key Escape\nframes 2\nclick 500 600\nframes 3\nshow\n");
		Assert.Single(Lines(log.ToString(), "http://localhost"), l => l.Contains("addscore.php"));
		Assert.Contains("Ace: " + PlayerPrefs.GetInt("highScore") + "\n", screen);
	}

	[Fact]
	public void LeaderboardShowsTheTopTenAndRankAndKeepsTheDisplayName()
	{
		Post(Server(), "xena@example.com", "Xena", 5000);
		PlayerPrefs.SetInt("highScore", 4000);
		string screen = Run("click 500 600\nframes 3\nclick 400 340\nframes 1\ntype Zed\nframes 1\nshow\nclick 900 50\nframes 1\n");
		Assert.Contains("1. Xena: 5000\n", screen);
		Assert.Contains("Your ranking: 2", screen);
		Assert.Contains("Goggles: 4000", screen);
		Assert.Equal("Zed", PlayerPrefs.GetString("playerName"));

		// Nothing is expected to answer on port 1, so both leaderboard requests fail and their
		// error messages show.
		Environment.SetEnvironmentVariable("SCORES_URL", "http://localhost:1/");
		screen = Run("click 500 600\nframes 3\nshow\n");
		Assert.Contains("There was an error getting the high score.", screen);
		Assert.Contains("There was an error getting the player rank.", screen);
	}

	[Fact]
	public void SwitchAccountLoadsItOrOffersToCreateIt()
	{
		Post(Server(), "kim@example.com", "Kim", 40);
		PlayerPrefs.SetString("email", "old@example.com");
		string account = "click 500 450\nframes 1\nclick 400 400\nframes 1\ntype {0}\nframes 1\nclick {1} 550\nframes 3\n";
		string screen = Run("click 500 600\nframes 3\n" + string.Format(account, "x@example.com", 700) + "show\n" + string.Format(account, "kim@example.com", 300));
		Assert.Contains("Account: old@example.com", screen);
		Assert.Equal(40, PlayerPrefs.GetInt("highScore"));
		Assert.Equal("Kim", PlayerPrefs.GetString("playerName"));

		string[] shows = Run("click 500 600\nframes 3\n" + string.Format(account, "new@example.com", 300) + "show\nclick 700 550\nframes 2\nshow\nclick 300 550\nframes 3\nclick 300 550\nframes 2\nshow\n").Split("Menu (");
		Assert.Contains("Account does not exist. Would you like to create it?", shows[0]);
		Assert.Contains("Enter your account email here", shows[1]);
		Assert.DoesNotContain("boxTex", shows[2]);
	}

	[Fact]
	public void MusicFollowsTheVolumeAndWindTheTiltAndSpeed()
	{
		PlayerPrefs.SetFloat("volume", 0.5f);
		string screen = Run(Play + "tilt 0 1 0\nframes 5\nshow\ntilt 0 -1 0\nframes 10\nshow\nframes 60\nshow\n");
		Assert.Contains("Music (0.0, 0.0, 0.0) volume 0.5", screen);
		List<string> wind = Lines(screen, "Wind (0.0, 0.0, 0.0) volume ");
		List<float> speed = Numbers(screen, Speed);
		Assert.EndsWith("pitch 0.45", wind[0]);
		Assert.EndsWith("pitch 1.9", wind[1]);
		// The wind volume is checked as speed / 200 scaled by the volume pref, e.g. speed 120 at
		// 0.5 gives 0.3.
		Assert.Equal(speed[1] / 200 * 0.5f, float.Parse(wind[1].Split(' ')[0]), 2);
		// Sixty more frames diving bring the glider to the ground, where speed is 0, and the wind
		// is quieter.
		Assert.True(speed[2] == 0 && float.Parse(wind[2].Split(' ')[0]) < float.Parse(wind[1].Split(' ')[0]));
	}

	[Fact]
	public void FpsCountsEveryHalfSecondAndNeedsAGUIText()
	{
		FPS bare = null;
		string screen = Run(Play + "frames 10\nshow\nframes 6\nshow\n", () =>
		{
			Program.Level1();
			bare = new GameObject("Bare").AddComponent<FPS>();
		});
		// The first show comes after 11 frames of the game, under half a second, so the text is
		// still empty; six frames later 15 frames have filled half a second, giving 15 / 0.5 =
		// 30.00.
		Assert.Equal(new[] { "", "30.00" }, Lines(screen, "FPS (0.0, 0.0, 0.0) text "));
		Assert.Contains("FramesPerSecond needs a GUIText component!", log.ToString());
		Assert.False(bare.enabled);
	}

	/// <summary>
	/// At the fixed 768 height, 384 is half of it and 192 a quarter.
	/// </summary>
	[Fact]
	public void ScoreBoardIsSizedFromTheScreenHeight() => Assert.Contains("ScoreBoard (0.0, 0.0, 0.0) pixelInset (0, -192, 384, 192)", Run(Play + "show\n"));

	[Fact]
	public void TheTailIsPushedAgainstTheGlidersMovement()
	{
		string[] velocity = Lines(Run(Play + "tilt 0 -1 0\nframes 10\nshow\n"), "Tail ")[0].Split('(', ')')[3].Split(", ");
		Assert.True(float.Parse(velocity[1]) > 0 && float.Parse(velocity[2]) < 0);
	}

	[Fact]
	public void JoystickFollowsATouchOnItsPadWithinItsBoundary()
	{
		Joystick stick = null;
		Action level = () =>
		{
			Program.Level1();
			stick = (Joystick)GameObject.Find("Joystick").GetComponent(typeof(Joystick));
		};
		Run(Play + "touch 950 280\nframes 1\n", level);
		// 950, 280 is the pad's top-right corner: (950 - 700 - 125) / 125 = 1 across and (280 - 30
		// - 125) / 125 = 1 up.
		Assert.Equal(new Vector2(1, 1), stick.position);
		Run(Play + "touch 950 280\nframes 1\ntouch 600 280\nframes 1\n", level);
		// The touch moved to 600 is off the pad, which starts at 700, so the stick reads zero.
		Assert.Equal(Vector2.zero, stick.position);
	}
}
