/*
 * Builds both levels in code: Main hands Level0 and Level1 to Engine.Run, which loads the level
 * asked for and then plays frames from the commands on standard input. Level0 makes the menu and
 * fills its textures and skins with blank named objects. Level1 builds the player with body and
 * tail, the joystick, the GUI, FPS and score board objects, the sound objects, three pickup
 * prefabs and five blocks that share one slot list. Score page addresses are set only when
 * SCORES_URL exists.
 */
using System;
using UnityEngine;

//The start: builds level 0 (the menu) and level 1 (the game) from the scripts, as the scenes would, and runs the loop

public class Program
{
	public static void Main()
	{
		Engine.Run(new Action[] { Level0, Level1 }, Console.In, Console.Out);
	}

	//a blank placeholder for a texture, skin or sound, named after its field
	static T Blank<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	static string ScoresUrl()
	{
		return Environment.GetEnvironmentVariable("SCORES_URL");
	}

	public static void Level0()
	{
		MenuGUIScript menu = new GameObject("Menu").AddComponent<MenuGUIScript>();
		// Each name must match a public field of MenuGUIScript, because GetField returns null for
		// any other and the SetValue call then throws.
		foreach(string field in new[] { "background", "playBut", "leaderBut", "instructBut", "instructionsContainer", "instructionsTex1", "instructionsTex2", "instructionsTex3", "instructionsTex4", "black", "leaderBackground", "boxTex" })
			typeof(MenuGUIScript).GetField(field).SetValue(menu, Blank<Texture2D>(field));
		menu.mainSkin = Blank<GUISkin>("mainSkin");
		menu.otherSkin = Blank<GUISkin>("otherSkin");
		if(ScoresUrl() != null)
		{
			// The variable is a prefix that the page names are appended to, so it must end with a
			// slash.
			menu.highscoreUrl = ScoresUrl() + "display.php";
			menu.rankURL = ScoresUrl() + "rank.php?";
			menu.getScoreURL = ScoresUrl() + "getscore.php?";
		}
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject Trigger(string name, Vector3 size, string sound)
	{
		GameObject pickup = new GameObject(name);
		Collider trigger = pickup.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.size = size;
		if(sound != null)
			pickup.AddComponent<AudioSource>().clip = Blank<AudioClip>(sound);
		return pickup;
	}

	public static void Level1()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		GliderScript glider = player.AddComponent<GliderScript>();
		Child("Body", player).AddComponent<Collider>().size = new Vector3(4, 1, 2);
		GameObject tail = Child("Tail", player);
		tail.AddComponent<Rigidbody>();
		tail.AddComponent<TailScript>().strength = 10;
		// Placed while the player is still at the origin, so its offset from the player is z -3
		// and it ends at (0, 60, -3) once the player moves.
		tail.transform.position = new Vector3(0, 0, -3);
		player.transform.position = new Vector3(0, 60, 0);

		GameObject joyStick = new GameObject("Joystick");
		joyStick.AddComponent<GUITexture>().pixelInset = new Rect(700, 30, 250, 250);
		joyStick.AddComponent<Joystick>();
		glider.joyStick = joyStick;

		GUIScript gui = new GameObject("GUI").AddComponent<GUIScript>();
		gui.player = player;
		gui.joyStick = joyStick;
		gui.skin = Blank<GUISkin>("skin");
		gui.pausedBackground = Blank<Texture2D>("pausedBackground");
		gui.highScoreTex = Blank<Texture2D>("highScoreTex");
		if(ScoresUrl() != null)
			gui.addScoreUrl = ScoresUrl() + "addscore.php?";

		GameObject fps = new GameObject("FPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<FPS>().updateInterval = 0.5f;
		GameObject scoreBoard = new GameObject("ScoreBoard");
		scoreBoard.AddComponent<GUITexture>();
		scoreBoard.AddComponent<ScoreBoardScript>();
		GameObject wind = new GameObject("Wind");
		wind.AddComponent<AudioSource>().clip = Blank<AudioClip>("wind");
		wind.AddComponent<WindSFXScript>().player = player;
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>().clip = Blank<AudioClip>("music");
		music.AddComponent<SFXScript>();

		// Prefab takes the ring out of the level, so the template itself gets no messages; only
		// copies made with Instantiate act in the game.
		GameObject ring = Engine.Prefab(Trigger("Ring", new Vector3(10, 10, 10), "ringSound"));
		ring.AddComponent<RingScript>().points = 10;
		GameObject boost = new GameObject("Boost");
		// The boost's trigger and script sit on a child, so the whole tree is taken out by calling
		// Prefab on the parent after the child is attached.
		GameObject boostTrigger = Trigger("BoostTrigger", new Vector3(10, 10, 10), "boostSound");
		boostTrigger.transform.parent = boost.transform;
		boostTrigger.AddComponent<BoostScript>().boostStrength = 30;
		Engine.Prefab(boost);
		GameObject thermal = Engine.Prefab(Trigger("Thermal", new Vector3(30, 200, 30), null));
		thermal.AddComponent<ThermalScript>().thermalStrength = 20;

		//a row of blocks along z, each with eight slots, three of them on the glider's starting line (x 0, y 60)
		Vector3[] slots = { new Vector3(0, 60, 50), new Vector3(-20, 60, 50), new Vector3(20, 60, 50), new Vector3(0, 40, 100), new Vector3(0, 60, 100), new Vector3(-20, 40, 150), new Vector3(20, 40, 150), new Vector3(0, 60, 150) };
		// Five blocks at z 0, 200, 400, 600 and 800; a passed one moves ahead by 5 × 200 = 1000.
		glider.blocks = new GameObject[5];
		for(int i = 0; i < glider.blocks.Length; i++)
		{
			glider.blocks[i] = new GameObject("Block");
			glider.blocks[i].transform.position = new Vector3(0, 0, i * glider.blockLength);
			BlockScript block = glider.blocks[i].AddComponent<BlockScript>();
			block.ring = ring;
			block.boost = boost;
			block.thermal = thermal;
			block.sArray = slots;
		}
	}
}
