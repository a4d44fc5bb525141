/*
 * Draws the main menu with Unity's immediate-mode GUI and switches between three screens: the
 * menu, a scrolling instructions page, and a leaderboard with an account panel. OnGUI runs on
 * every GUI event and picks the screen from the showInstructions and showLeaderboard flags, which
 * its own buttons set and clear. Opening the leaderboard starts getScores, which fills scoresText
 * and rank from two web requests. Confirming an email starts RefreshHighScore, which loads that
 * account's score and name into PlayerPrefs and then reruns getScores. Awake seeds the playerName
 * and volume keys before anything is drawn, and the other scripts read volume.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MenuGUIScript : MonoBehaviour
{
	public Texture2D background;
	public Texture2D playBut;
	public Texture2D leaderBut;
	public Texture2D instructBut;
	public GUISkin mainSkin;
	public GUISkin otherSkin;
	/// <summary>
	/// These two flags choose the screen; when both are false the main menu is drawn.
	/// </summary>
	public bool showInstructions;
	public bool showLeaderboard;
	public Vector2 instructionsScrollVector;
	public Texture2D instructionsContainer;
	public Texture2D instructionsTex1;
	public Texture2D instructionsTex2;
	public Texture2D instructionsTex3;
	public Texture2D instructionsTex4;
	public Texture2D black;
	/// <summary>
	/// Once Play sets this, nothing here clears it, so each later menu pass draws the black overlay
	/// and requests level 1 again.
	/// </summary>
	public bool isLoading;
	public Texture2D leaderBackground;
	public string highscoreUrl;
	public string rankURL;
	public string getScoreURL;
	public string secretKey;
	/// <summary>
	/// Raw response text from the top-ten request, shown verbatim in the leaderboard scroll view.
	/// </summary>
	public string scoresText;
	public Vector2 leaderScrollVector;
	public Vector2 firstPlayScrollVector;
	public string rank;
	/// <summary>
	/// Editable copy of playerName; it is written back only by the leaderboard Back button or by
	/// RefreshHighScore.
	/// </summary>
	public string displayNameString;
	public string emailString;
	/// <summary>
	/// Edited in the account window; Cancel restores it from PlayerPrefs.
	/// </summary>
	public string email;
	public bool accountWindow;
	public Texture2D boxTex;
	public int accountScore;
	public bool accountDoesNotExist;
	public bool showNewAccountMessage;
	/// <summary>
	/// Set when the server returns empty text or "0" for an email; it shows the create-account
	/// prompt and hides Okay and Cancel.
	/// </summary>
	public bool showOldAccountMessage;
	/// <summary>
	/// When true, it keeps Okay and Cancel visible and suppresses the create-account prompt; Okay
	/// clears it.
	/// </summary>
	public bool newUser;

	/// <summary>
	/// The query parameters are appended directly after rankURL and getScoreURL, so those two end
	/// in "?".
	/// </summary>
	public MenuGUIScript()
	{
		highscoreUrl = "http://scores.example/display.php";
		rankURL = "http://scores.example/rank.php?";
		getScoreURL = "http://scores.example/getscore.php?";
		secretKey = "YOUR_SECRET_KEY";
	}
	
	/// <summary>
	/// Seeds defaults: a missing or empty playerName gets a default name, and a volume of 0 becomes
	/// 1.0. GetFloat returns 0 for a missing key, so a stored 0 is also reset.
	/// </summary>
	public virtual void Awake ()
	{
		if(String.IsNullOrEmpty(PlayerPrefs.GetString("playerName")))
			PlayerPrefs.SetString("playerName", "Goggles");
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		
		if(PlayerPrefs.GetFloat("volume") == 0)
			PlayerPrefs.SetFloat("volume", 1.0f);
		
		PlayerPrefs.Save();
		
		displayNameString = PlayerPrefs.GetString("playerName");
		email = PlayerPrefs.GetString("email");
	}

	/// <summary>
	/// Unity calls this several times per frame (layout, repaint and input events), so all screen
	/// state must live in fields, not locals.
	/// </summary>
	public virtual void OnGUI ()
	{
		// A default Touch has phase Began, so with no finger down the Moved checks below never
		// scroll.
		Touch origTouch = new Touch();
		if (Input.touchCount > 0 ) 
			origTouch = Input.touches[0];
		if(!showInstructions && !showLeaderboard){
			GUI.skin = mainSkin;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
			
			// Each menu button is a texture with an invisible empty-label button over the same
			// rect. Sizes are fractions of screen height: on a 1000-pixel screen, Play spans
			// 640–750, Leaderboard 760–840 and Instructions 860–960.
			GUI.DrawTexture(new Rect(0, Screen.height*.64f, Screen.width, Screen.height*0.11f), playBut, ScaleMode.StretchToFill, true);
			if(GUI.Button (new Rect(0, Screen.height*.64f, Screen.width, Screen.height*0.11f), string.Empty))
			{
				isLoading = true;
			}
			
			
			GUI.DrawTexture(new Rect(0, Screen.height*0.76f, Screen.width, Screen.height*0.08f), leaderBut, ScaleMode.StretchToFill, true);
			if(GUI.Button (new Rect(0, Screen.height*0.76f, Screen.width, Screen.height*0.08f), string.Empty))
			{
				showLeaderboard = true;
				// The leaderboard shows "Loading Scores..." until this coroutine replaces the
				// text.
				StartCoroutine(getScores());
			}
			
			GUI.DrawTexture(new Rect(0, Screen.height*0.86f, Screen.width, Screen.height*0.1f), instructBut, ScaleMode.StretchToFill, true);
			if(GUI.Button (new Rect(0, Screen.height*0.86f, Screen.width, Screen.height*0.1f), string.Empty))
			{
				showInstructions = true;
			}
			// Drawn after the buttons, so the overlay covers them.
			if(isLoading)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black, ScaleMode.StretchToFill, false);
				GUI.Label (new Rect (Screen.width/2-70, Screen.height/2-45, 160, 60), "Loading...");
				Application.LoadLevel(1);
			}
			if (Input.GetKeyDown (KeyCode.Escape))
				Application.Quit();
		}
		// These are separate ifs, so a press that sets a flag draws the new screen in the same
		// pass.
		if(showInstructions){
			GUI.skin = otherSkin;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), instructionsContainer);

			if(GUI.Button (new Rect (Screen.width * 0.75f, Screen.height * 0.02f, Screen.width * 0.2f, Screen.height * 0.15f), "Back"))
			{
				showInstructions = false;
			}
			
			// The finger delta is added to the scroll offset, so dragging up moves the content up
			// with the finger.
			if(origTouch.phase == TouchPhase.Moved){
				instructionsScrollVector += origTouch.deltaPosition;
			}
			// The content is 5.6 screen heights tall: three images of 1.6 heights plus one of 0.8
			// (3 × 1.6 + 0.8).
			instructionsScrollVector = 
				GUI.BeginScrollView (
					new Rect (Screen.width*.05f, Screen.height * 0.25f, Screen.width *.87f, Screen.height * 0.7f), 
					instructionsScrollVector, new Rect (0, 0, Screen.width * 0.8f, Screen.height * 5.6f));
			
			GUI.DrawTexture (new Rect(0, 0, Screen.width * 0.8f, Screen.height * 1.6f), instructionsTex1);
			GUI.DrawTexture (new Rect(0, Screen.height * 1.6f, Screen.width * 0.8f, Screen.height * 1.6f), instructionsTex2);
			GUI.DrawTexture (new Rect(0, Screen.height * 3.2f, Screen.width * 0.8f, Screen.height * 1.6f), instructionsTex3);
			GUI.DrawTexture (new Rect(0, Screen.height * 4.8f, Screen.width * 0.8f, Screen.height * 0.8f), instructionsTex4);
	   
		    GUI.EndScrollView ();
			
			
		}
		if(showLeaderboard){
			GUI.skin = otherSkin;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), leaderBackground, ScaleMode.StretchToFill, false, 0);
			if(GUI.Button (new Rect (Screen.width * 0.75f, Screen.height * 0.02f, Screen.width * 0.2f, Screen.height * 0.15f), "Back"))
			{
				// Commits the edited name and email to PlayerPrefs; leaving by any other path
				// keeps the old values.
				PlayerPrefs.SetString("playerName", displayNameString);
				PlayerPrefs.SetString("email", email);
				showLeaderboard = false;
			}
			
			if(origTouch.phase == TouchPhase.Moved){
				leaderScrollVector.y += origTouch.deltaPosition.y;
				leaderScrollVector.x -= origTouch.deltaPosition.x;
			}
			// The view is 0.27 screen widths wide and the content is 0.4 wide and 2 heights tall,
			// so the list scrolls both ways.
			leaderScrollVector = 
				GUI.BeginScrollView (
					new Rect (Screen.width*.05f, Screen.height * 0.25f, Screen.width *.27f, Screen.height * 0.7f), 
					leaderScrollVector, new Rect (0,0, Screen.width * .4f, Screen.height*2));
			
			GUI.Label(new Rect (10, 10, Screen.width * 0.87f, Screen.height *0.7f), "Global Top Ten:");
			
			GUI.Label(new Rect (10, 50, Screen.width * 0.87f, 400), scoresText);
			
			GUI.EndScrollView ();
			// The info panel and the account window take turns in the same area.
			if(!accountWindow){

				GUI.Label(new Rect (Screen.width * 0.35f, Screen.height * 0.25f, Screen.width * 0.87f, Screen.height *0.7f), "Your ranking: " + rank);
				
				
				// Display your high score if you got one
				GUI.Label(new Rect (Screen.width * 0.35f, Screen.height * 0.25f+40, Screen.width * 0.87f, Screen.height *0.7f), PlayerPrefs.GetString("playerName") + ": " + PlayerPrefs.GetInt("highScore"));
				GUI.Label(new Rect (Screen.width * 0.35f, Screen.height * 0.25f+90, Screen.width * 0.87f, Screen.height *0.7f), "Display Name:");
				// Input is capped at 20 characters, and the email field at 30.
				displayNameString = GUI.TextField(new Rect (Screen.width * 0.35f, Screen.height * 0.25f+130, Screen.width * 0.3f, 40), displayNameString, 20);
				
				GUI.Label(new Rect (Screen.width * 0.35f, Screen.height * 0.25f+170, Screen.width * 0.87f, Screen.height *0.7f), "Account: " + email);
				if(GUI.Button (new Rect (Screen.width * .35f, Screen.height * 0.25f+210, Screen.width * .3f, Screen.height * 0.15f), "Switch Account"))
				{
					accountWindow = true;
				}
			}
			if(accountWindow){
				GUI.DrawTexture(new Rect(Screen.width*0.12f, Screen.height*0.12f, Screen.width*0.76f, Screen.height*0.76f), boxTex);
				GUI.Label(new Rect (Screen.width * 0.12f+20, Screen.height * 0.12f+20, Screen.width*0.76f-40, Screen.height*0.3f), "Enter your account email here and hit 'Okay' to sign in. " +
				                                                     "If you would like to sign out without signing a different account in, leave the email field blank and hit 'Okay'.");
				email = GUI.TextField(new Rect (Screen.width * .3f, Screen.height * 0.5f, Screen.width * .3f, 40), email, 30);
				
				// Okay and Cancel are hidden while the create-account prompt is showing.
				if (!showOldAccountMessage || newUser)
				{
					if(GUI.Button (new Rect (Screen.width * .25f, Screen.height * 0.5f+90, Screen.width * .25f, Screen.height * 0.15f), "Okay"))
					{
						newUser = false;
						// The email is saved before the lookup, so it persists even if the request
						// fails.
						PlayerPrefs.SetString("email", email);
						StartCoroutine(RefreshHighScore(email));
						
						accountWindow = false;
					}
					if(GUI.Button (new Rect (Screen.width * .5f, Screen.height * 0.5f+90, Screen.width * .25f, Screen.height * 0.15f), "Cancel"))
					{
						email = PlayerPrefs.GetString("email");
						
						accountWindow = false;
					}					
				}
			}
			// Drawn over the same box area; Yes keeps the already saved email, and No reopens the
			// email entry.
			if(showOldAccountMessage && !newUser)
			{
				GUI.DrawTexture(new Rect(Screen.width*0.12f, Screen.height*0.12f, Screen.width*0.76f, Screen.height*0.76f), boxTex);
				GUI.Label(new Rect (Screen.width * 0.12f+20, Screen.height * 0.12f+20, Screen.width*0.76f-40, Screen.height*0.3f), "Account does not exist. Would you like to create it?");
				if(GUI.Button (new Rect (Screen.width * .25f, Screen.height * 0.5f+90, Screen.width * .25f, Screen.height * 0.15f), "Yes"))
				{
					accountWindow = false;
					showOldAccountMessage = false;
				}
				if(GUI.Button (new Rect (Screen.width * .5f, Screen.height * 0.5f+90, Screen.width * .25f, Screen.height * 0.15f), "No, try again"))
				{
					accountWindow = true;
					showOldAccountMessage = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Both requests start before the first yield, so they run at the same time; the two yields
	/// return once both have finished.
	/// </summary>
	public  IEnumerator getScores(){
		scoresText = "Loading Scores...";
		
		WWW hs_get = new WWW(highscoreUrl);
		// The hash is the MD5 of the high score's decimal text followed by secretKey. For
		// highScore 1500, the rank query becomes score=1500&hash= followed by that digest.
		string hash = MD5Script.Md5Sum(PlayerPrefs.GetInt("highScore") + secretKey);
		
		string rank_url = rankURL + "score=" + PlayerPrefs.GetInt("highScore") + "&hash=" + hash;
		WWW rank_get = new WWW(rank_url);
		Debug.Log("rank url=" + rank_url);	
		Debug.Log("high score url=" + highscoreUrl);		
		
		yield return hs_get;
		yield return rank_get;
		
		// On error, a message replaces the list; otherwise the server text is shown unparsed.
		if (!string.IsNullOrEmpty(hs_get.error))
			scoresText = "There was an error getting the high score.";
		else
			scoresText = hs_get.text;
		Debug.Log("scores: " + hs_get.text);
		
		if(!string.IsNullOrEmpty (rank_get.error)){
			rank = "There was an error getting the player rank.";
			Debug.Log("rank5: " + rank);
		}
		else
		{
			rank = rank_get.text; // Rank of the player
			Debug.Log("donerank2: " + rank_get.text);
		}
	}
	
	/// <summary>
	/// The hash is taken over the raw email plus secretKey, while the URL carries the escaped
	/// email.
	/// </summary>
	public IEnumerator RefreshHighScore(string email)
	{
		string hash = MD5Script.Md5Sum(email + secretKey);
		
		string score_url = getScoreURL + "email=" + WWW.EscapeURL(email) + "&hash=" + hash;
		WWW score_get = new WWW(score_url);
		
		Debug.Log(score_url);	
		yield return score_get;
	    if ( !string.IsNullOrEmpty(score_get.error) ) 
	    {
			Debug.Log("error");
		}
	    else 
	    {
			// The reply is read as "score:name"; for example, "1500:Goggles" sets highScore to
			// 1500 and playerName to Goggles. If the reply has no ':' or a non-numeric score, an
			// exception ends the coroutine before anything is saved.
			string[] texts = score_get.text.Split(':');
			
			    
	        int scoreInt;
			// An empty reply or "0" counts as a missing account, and the saved highScore is reset
			// to 0.
			if(score_get.text == null || score_get.text == string.Empty || score_get.text == "0"){
				scoreInt = 0;
				showOldAccountMessage = true;
				showNewAccountMessage = false;
				Debug.Log ("account does not exist");
			}
			else{
				Debug.Log (score_get.text);
				scoreInt = int.Parse (texts[0]);			
				PlayerPrefs.SetString("playerName", texts[1]);
				displayNameString = texts[1];
				showNewAccountMessage = true;
				showOldAccountMessage = false;
			}
			PlayerPrefs.SetInt("highScore", scoreInt);			
	    }
		// Runs even after a request error, so the rank is fetched again for the current highScore.
		StartCoroutine(getScores());
	}
}
