// Stand-in for the Unity engine: the level, its frame loop and the typed commands that play it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static TextWriter screen;
		internal static int levelToLoad;
		internal static bool quit;

		// A prefab: a GameObject that the start keeps out of the level, to be instantiated
		public static GameObject Prefab(GameObject g)
		{
			foreach(GameObject o in Tree(g))
				objects.Remove(o);
			return g;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));

		internal static void Send(List<GameObject> to, string message, params object[] args)
		{
			foreach(MonoBehaviour b in to.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// Disabled behaviours get no message at all here, Awake and trigger messages
				// included, unlike Unity, which calls Awake and sends trigger messages even to a
				// disabled script.
				if(b.enabled && method != null)
					method.Invoke(b, args);
			}
		}

		public static void Run(Action[] levels, TextReader input, TextWriter screen)
		{
			Engine.screen = screen;
			levelToLoad = 0;
			quit = false;
			Input.acceleration = new Vector3();
			Input.touches = new Touch[0];
			Load(levels);
			for(string line; !quit && (line = input.ReadLine()) != null; )
			{
				string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float[] n = w.Skip(1).Select(s => float.TryParse(s, out float f) ? f : 0).ToArray();
				switch(w.Length == 0 ? "" : w[0])
				{
					case "frames":
						for(int i = 0; i < n[0] && !quit; i++)
							Frame(levels);
						break;
					case "click":
						GUI.click = new Vector2(n[0], n[1]);
						break;
					case "type":
						GUI.typed = line.Substring(line.IndexOf("type") + 5);
						break;
					case "key":
						Input.key = Enum.Parse<KeyCode>(w[1]);
						break;
					case "touch":
						Touch t = new Touch { position = new Vector2(n[0], n[1]) };
						if(Input.touches.Length > 0)
						{
							t.deltaPosition = t.position - Input.touches[0].position;
							t.phase = TouchPhase.Moved;
						}
						Input.touches = new[] { t };
						break;
					case "release":
						if(Input.touches.Length > 0)
							Input.touches[0].phase = TouchPhase.Ended;
						break;
					case "tilt":
						Input.acceleration = new Vector3(n[0], n[1], n[2]);
						break;
					case "show":
						Show();
						break;
					case "quit":
						quit = true;
						break;
				}
			}
			PlayerPrefs.Save(); //as Unity does when the game quits
		}

		static void Load(Action[] levels)
		{
			if(levelToLoad < 0)
				return;
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			levels[levelToLoad]();
			levelToLoad = -1;
			Send(objects.ToList(), "Awake");
		}

		static void Frame(Action[] levels)
		{
			Load(levels);
			foreach(MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList())
			{
				b.started = true;
				Send(new List<GameObject> { b.gameObject }, "Start");
			}
			Send(objects.ToList(), "Update");
			foreach(IEnumerator c in coroutines.ToList())
				if(!c.MoveNext())
					coroutines.Remove(c);

			List<Collider> colliders = objects.SelectMany(g => g.components).OfType<Collider>().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach(Collider trigger in colliders.Where(c => c.isTrigger))
				foreach(Collider other in colliders.Where(c => !c.isTrigger && c.Overlaps(trigger)))
					now.Add((trigger, other));
			foreach((Collider, Collider) p in now.Except(touching))
				Touching(p, "OnTriggerEnter");
			foreach((Collider, Collider) p in touching.Except(now))
				Touching(p, "OnTriggerExit");
			touching = now;

			GUI.Begin();
			Send(objects.ToList(), "OnGUI");
			foreach(GameObject g in doomed.SelectMany(Tree).ToList())
			{
				objects.Remove(g);
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			doomed.Clear();
			GUI.click = null;
			GUI.typed = null;
			Input.key = KeyCode.None;
			if(Input.touches.Length > 0)
				Input.touches = Input.touches[0].phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { position = Input.touches[0].position, phase = TouchPhase.Stationary } };
		}

		static void Touching((Collider trigger, Collider other) p, string message)
		{
			Send(new List<GameObject> { p.trigger.gameObject }, message, p.other);
			Send(new List<GameObject> { p.other.gameObject }, message, p.trigger);
		}

		static void Show()
		{
			GUI.drawn.ForEach(screen.WriteLine);
			foreach(GameObject g in objects)
				screen.WriteLine(g.name + " " + g.transform.position + string.Concat(g.components.Select(c => c.Show())));
		}
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		internal static KeyCode key;
		public static int touchCount => touches.Length;
		public static bool GetKey(KeyCode k) => key == k;
		public static bool GetKeyDown(KeyCode k) => key == k;
	}

	public static class Time
	{
		/// <summary>
		/// Each frame advances by this fixed step and timeScale is never applied to it, unlike
		/// Unity, where deltaTime is the measured frame time scaled by Time.timeScale, so setting
		/// timeScale to 0 stops nothing here.
		/// </summary>
		public static float deltaTime = 1f / 30;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 screen, unlike Unity, where width and height report the real window
		/// and cannot be set.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public static class Application
	{
		public static void LoadLevel(int level) => Engine.levelToLoad = level;
		public static void Quit() => Engine.quit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}
}
