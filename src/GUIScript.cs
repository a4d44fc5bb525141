/*
 * Runs the in-game GUI for a glider run. Start loads the player's settings from PlayerPrefs,
 * falling back to defaults, and sizes and places the on-screen joystick from them. Each OnGUI pass
 * reads the player's GliderScript for the HUD, then draws the pause options menu or the game-over
 * screen depending on its isPaused, isCrashed and wipeIsOn flags. Settings edited while paused are
 * written back to PlayerPrefs on resume, and the high score is posted once per game over through
 * the postScore coroutine.
 */
using UnityEngine;
using System.Collections;

//This is one big script that drives the menu and all GUI in the game

public class GUIScript : MonoBehaviour 
{
	public GameObject player;
	public GameObject joyStick;
	public int speed;
	public float angle, alt;
	public int dist, score;
	public bool motionToggle;
	public float joySensitivityX, joySensitivityY;
	public int highScore;
	public bool invertY;
	public int joySize;
	public int joyPosX, joyPosY;
	public float volume;
	public GUISkin skin;
	public Texture2D pausedBackground;
	public Texture2D highScoreTex;
	public bool newHighScore = false;
	public float transparencyf=3;
	public bool scorePosted;	
	/// <summary>
	/// Appended to the hashed string in postScore; it is never placed in the URL itself.
	/// </summary>
	string secretKey = "YOUR_SECRET_KEY";
	public string addScoreUrl = "http://scores.example/addscore.php?";
	public Vector2 optionsScrollVector;

	public void Start()
	{
		if(PlayerPrefs.HasKey("useMotion"))
		{
			motionToggle = PlayerPrefsX.GetBool("useMotion");
			Debug.Log("Use motion exists!");
		}
		else
		{
			motionToggle = true;
			PlayerPrefsX.SetBool("useMotion", true);
			Debug.Log("Use motion exists now!");
		}
		if(PlayerPrefs.HasKey("joySX"))
		{
			joySensitivityX = PlayerPrefs.GetFloat("joySX");
			Debug.Log("joy sensitivity exists!");
		}
		else
		{
			joySensitivityX = 30;
			Debug.Log("joy sensitivity exists now!");
		}

		// A stored 0 counts as unset here, as it does for joySize, joyPosX, joyPosY and volume, so
		// a saved joyPosX of 0 loads back as 700.
		if(PlayerPrefs.GetFloat("joySY") != 0)
			joySensitivityY = PlayerPrefs.GetFloat("joySY");
		else
			joySensitivityY = 45;

		if(PlayerPrefs.GetInt("highScore") != 0)
			highScore = PlayerPrefs.GetInt("highScore");
		else
			highScore = 0;

		if(PlayerPrefs.HasKey("invertY"))
			invertY = PlayerPrefsX.GetBool("invertY");
		else
			invertY = false;

		if(PlayerPrefs.GetInt("joySize") != 0)
			joySize = PlayerPrefs.GetInt("joySize");
		else
			joySize = 250;

		if(PlayerPrefs.GetInt("joyPosX") != 0)
			joyPosX = PlayerPrefs.GetInt("joyPosX");
		else
			joyPosX = 700;

		if(PlayerPrefs.GetInt("joyPosY") != 0)
			joyPosY = PlayerPrefs.GetInt("joyPosY");
		else
			joyPosY = 30;

		GUITexture joyTexture = (GUITexture)joyStick.GetComponent(typeof(GUITexture));
		// Rect is a struct returned by value from pixelInset, so it is copied, edited and assigned
		// back whole.
		Rect inset = joyTexture.pixelInset;
		inset.height = joySize;
		inset.width = joySize;
		inset.x = joyPosX;
		inset.y = joyPosY;
		joyTexture.pixelInset = inset;
		((Joystick)joyStick.GetComponent(typeof(Joystick))).Start();

		if(PlayerPrefs.GetFloat("volume") != 0)
		{
			volume = PlayerPrefs.GetFloat("volume");
			Debug.Log("there is volume");
		}
		else
		{
			volume = 1;
			PlayerPrefs.SetFloat("volume", volume);
			Debug.Log("there is NOW volume");
		}
	}

	public void OnGUI()
	{
		GUI.skin = skin;
		if(player)
		{
			// Values are refreshed only when player exists; otherwise the last ones stay on
			// screen.
			speed = (int)((GliderScript)player.GetComponent(typeof(GliderScript))).forwardSpeed;
			angle = ((GliderScript)player.GetComponent(typeof(GliderScript))).tiltAngle;
			alt = player.transform.position.y;
			dist = (int)((GliderScript)player.GetComponent(typeof(GliderScript))).distanceTraveled;
			score = ((GliderScript)player.GetComponent(typeof(GliderScript))).score;
		}
		Debug.Log("date: " + typeof(System.DateTime));
		Debug.Log("date: ");
		// Labels are placed by screen height: at height 800 they sit at x 200 with rows at y 0, 57
		// and 114, the integer divisions of 800 by 14 and 7.
		GUI.Label(new Rect(Screen.height / 4, 0, 200, 30), "" + score);
		GUI.Label(new Rect(Screen.height / 4, Screen.height / 14, 200, 30), "" + dist);
		GUI.Label(new Rect(Screen.height / 4, Screen.height / 7, 200, 30), "" + speed);
		if(!((GliderScript)player.GetComponent(typeof(GliderScript))).isPaused)
		{
			if(GUI.Button(new Rect(Screen.width - 150, 0, 150, 150), "Restart"))
				Application.LoadLevel(1); //restart level
			if(GUI.Button(new Rect(Screen.width - 150, 150, 150, 150), "Menu"))
				((GliderScript)player.GetComponent(typeof(GliderScript))).isPaused = true; //pause the game
			// The stall warning shows only below speed 30 and before a crash.
			if(((GliderScript)player.GetComponent(typeof(GliderScript))).forwardSpeed < 30 && !((GliderScript)player.GetComponent(typeof(GliderScript))).isCrashed)
				GUI.Label(new Rect(Screen.width / 2 - 95, Screen.height / 2 - 50, 200, 60), "Stall! Tilt down!"); //stall warning
			// The high score is raised and saved the moment the live score passes it, not at game
			// over, and newHighScore is never cleared here.
			if(score > highScore)
			{
				highScore = score;
				PlayerPrefs.SetInt("highScore", score);
				newHighScore = true;
			}
			if(newHighScore)
			{
				GUI.color = new Color(1, 1, 1, transparencyf);
				GUI.DrawTexture(new Rect(10, (Screen.height * 0.25f) + 10, Screen.height * 0.25f, Screen.height * 0.25f), highScoreTex);
				GUI.color = Color.white;
				// The banner's alpha falls by 0.2 per second, so from the starting 3 it reaches 0
				// after 15 seconds.
				transparencyf -= 0.2f * Time.deltaTime;
			}
		}
		if(((GliderScript)player.GetComponent(typeof(GliderScript))).isPaused)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pausedBackground, ScaleMode.StretchToFill, false, 0);
			// Controls below use coordinates inside the 600 by 410 content area, which scrolls
			// when the viewport, sized as fractions of the screen, is smaller than that.
			optionsScrollVector = GUI.BeginScrollView(new Rect(Screen.width*0.05f, Screen.height*0.22f , Screen.width*0.68f, Screen.height*0.76f), optionsScrollVector, new Rect(0, 0, 600, 410));
			motionToggle = GUI.Toggle(new Rect(20, 5, 250, 40), motionToggle, "Use Motion Controls");
			GUI.Label(new Rect(20, 105, 600, 30), "Horizontal Sensitivity: " + joySensitivityX);
			joySensitivityX = GUI.HorizontalSlider(new Rect(20, 135, 200, 30), joySensitivityX, 20, 90);
			if(GUI.Button(new Rect(350, 105, 100, 30), "Default"))
				joySensitivityX = 30;
			GUI.Label(new Rect(20, 165, 600, 30), "Vertical Sensitivity: " + joySensitivityY);
			joySensitivityY = GUI.HorizontalSlider(new Rect(20, 195, 200, 30), joySensitivityY, 20, 90);
			if(GUI.Button(new Rect(350, 165, 100, 30), "Default"))
				joySensitivityY = 45;
			invertY = GUI.Toggle(new Rect (20, 60, 500, 40), invertY, "Invert Joystick Y axis");

			GUI.Label(new Rect(20, 225, 600, 40), "Joystick Size: " + joySize);
			// The slider returns a float, and the cast truncates it, so 249.8 becomes 249.
			joySize = (int)GUI.HorizontalSlider(new Rect(20, 255, 200, 30), joySize, 40, 500);
			if(GUI.Button(new Rect(350, 225, 100, 30), "Default"))
				joySize = 250;

			GUI.Label(new Rect(20, 285, 600, 40), "Joystick Position (X): " + joyPosX);
			joyPosX = (int)GUI.HorizontalSlider(new Rect(20, 315, 200, 30), joyPosX, 0, 900);
			if(GUI.Button(new Rect(350, 285, 100, 30), "Default"))
				joyPosX = 700;

			GUI.Label(new Rect(20, 345, 600, 40), "Joystick Position (Y): " + joyPosY);
			joyPosY = (int)GUI.HorizontalSlider(new Rect(20, 375, 200, 30), joyPosY, 0, 400);
			if(GUI.Button(new Rect(350, 345, 100, 30), "Default"))
				joyPosY = 30;

			// Reapplied on every paused GUI pass, so joystick size and position changes show while
			// the sliders move.
			GUITexture joyTexture = (GUITexture)joyStick.GetComponent(typeof(GUITexture));
			Rect inset = joyTexture.pixelInset;
			inset.height = joySize;
			inset.width = joySize;
			inset.x = joyPosX;
			inset.y = joyPosY;
			joyTexture.pixelInset = inset;
			((Joystick)joyStick.GetComponent(typeof(Joystick))).Start();

			GUI.Label(new Rect(350, 5, 200, 40), "Volume: " + volume);
			volume = GUI.HorizontalSlider(new Rect(350, 35, 200, 30), volume, 0, 2);
			GUI.EndScrollView();
			// The three side buttons use multiples of 4/17 of the screen height for y and height.
			// Exit Game, Main Menu and Resume Game therefore stack edge to edge from 4/17 down to
			// 16/17.
			if(GUI.Button(new Rect(Screen.width - Screen.width*0.24f, Screen.height*0.47058824f, Screen.width*0.21f, Screen.height*0.23529412f), "Main Menu"))
				Application.LoadLevel(0); // go to main menu
			if(GUI.Button(new Rect(Screen.width - Screen.width*0.24f, Screen.height*0.23529412f, Screen.width*0.21f, Screen.height*0.23529412f), "Exit Game"))
				Application.Quit(); // exit the game
			// Holding Escape resumes like the button. Every setting is written and saved to disk
			// before isPaused is cleared, and this is where edited options are persisted.
			if(GUI.Button(new Rect(Screen.width - Screen.width*0.24f, Screen.height*0.7058824f, Screen.width*0.21f, Screen.height*0.23529412f), "Resume Game") || Input.GetKey(KeyCode.Escape))
			{
				PlayerPrefsX.SetBool("useMotion", motionToggle);
				PlayerPrefsX.SetBool("invertY", invertY);
				PlayerPrefs.SetFloat("joySX", joySensitivityX);
				PlayerPrefs.SetFloat("joySY", joySensitivityY);
				PlayerPrefs.SetInt("joySize", joySize);
				PlayerPrefs.SetInt("joyPosX", joyPosX);
				PlayerPrefs.SetInt("joyPosY", joyPosY);
				PlayerPrefs.SetFloat("volume", volume);
				PlayerPrefs.Save();
				((GliderScript)player.GetComponent(typeof(GliderScript))).isPaused = false;
			}

		}
		if(((GliderScript)player.GetComponent(typeof(GliderScript))).isCrashed && ((GliderScript)player.GetComponent(typeof(GliderScript))).wipeIsOn && !((GliderScript)player.GetComponent(typeof(GliderScript))).isPaused)
		{
			GUI.Label(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 45, 160, 60), "Game Over");
			GUI.Label(new Rect(Screen.width / 2 - 160, Screen.height / 2, 600, 60), "High Score: " + highScore);
			// Reset on every frame of the game-over screen after the banner has drawn, so the
			// banner's fade starts over and it stays visible.
			transparencyf = 5;
			Debug.Log(" attempting scoreposting");
			// This if governs only the email check. scorePosted is set right after regardless, so
			// a game over without a stored email never tries again, and the posted value is
			// highScore, not the run's score.
			if(!scorePosted)
				if(PlayerPrefs.GetString("email") != "")
				{
					StartCoroutine(postScore(PlayerPrefs.GetString("email"), PlayerPrefs.GetString("playerName"), highScore));
				}
				else
					Debug.Log("No email address, skipping score posting");
			scorePosted = true;
			if(Input.GetKey(KeyCode.Escape))
				Application.LoadLevel(0);
		}
		Debug.Log("Screen height: " + Screen.height + " Width: " + Screen.width);
	}

	/// <summary>
	/// Builds a GET request carrying the escaped email and name, the score, and an MD5 hash of
	/// email, name, score and secretKey concatenated in that order. It waits for the request to
	/// finish and only logs any error.
	/// </summary>
	public IEnumerator postScore(string email, string name, int score)
	{
		string hash = MD5Script.Md5Sum (email + name + score + secretKey);
		string highscore_url = addScoreUrl + "email=" + WWW.EscapeURL(email) + "&name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
		Debug.Log(highscore_url);
		WWW hs_post = new WWW(highscore_url);
		// Yielding the WWW object suspends the coroutine until the request completes, so error is
		// read only once it is final.
		yield return hs_post;
		if (!string.IsNullOrEmpty(hs_post.error)) 
			Debug.Log("There was an error posting the high score: " + hs_post.error);

	}
}
