// Stand-in for the Unity engine: objects, their components and the behaviours' base class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).Clone();
			clone.transform.position = position;
			Engine.Send(Engine.Tree(clone).ToList(), "Awake");
			return clone;
		}

		public static void Destroy(Object o)
		{
			// Only GameObjects can be destroyed here, since the cast throws for a component,
			// unlike Unity, whose Destroy also removes a single component.
			if(o)
				Engine.doomed.Add((GameObject)o);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		internal GameObject Clone()
		{
			GameObject g = new GameObject(name);
			g.tag = tag;
			foreach(Component c in components.Where(c => !(c is Transform)))
				g.components.Add(c.CopyTo(g));
			foreach(Transform t in transform.children)
			{
				GameObject child = t.gameObject.Clone();
				child.transform.parent = g.transform;
				child.transform.local = t.local;
			}
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal Component CopyTo(GameObject g)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}

		internal virtual string Show() => "";
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal Vector3 local;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform = value;
				value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// A child's position is just the parent's plus the local offset, unlike Unity, which
			// also applies the parent's rotation and scale.
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			if(routine.MoveNext())
				Engine.coroutines.Add(routine);
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(Collider o)
		{
			Vector3 d = transform.position - o.transform.position;
			return Math.Abs(d.x) * 2 <= size.x + o.size.x && Math.Abs(d.y) * 2 <= size.y + o.size.y && Math.Abs(d.z) * 2 <= size.z + o.size.z;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Force turns into velocity with no mass involved and nothing ever moves the body by its
		/// velocity, unlike Unity, where force is divided by mass and the physics step moves the
		/// body.
		/// </summary>
		public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
		internal override string Show() => " velocity " + velocity;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Engine.screen.WriteLine("sound " + clip.name + " volume " + volume);
		}

		internal override string Show() => " volume " + volume + " pitch " + pitch;
	}

	public class GUIText : Component
	{
		public string text;
		internal override string Show() => " text " + text;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		internal override string Show() => " pixelInset " + pixelInset;
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class GUISkin : Object { }
}
