// Stand-in of the Unity engine: objects, components, art, audio and UI, written from what the
// game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void Destroy(Object obj) { ((GameObject)obj).Remove(); }

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		// A destroyed object tests false, as in the engine.
		public static implicit operator bool(Object obj) { return obj != null && !(obj is GameObject g && g.destroyed); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal bool kept, destroyed;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : Component
		{
			foreach (var c in components)
				if (c is T t) return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour m && !Host.loading) Host.Call(m, "Awake");
			return c;
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName); }

		public static GameObject Find(string name) { return Host.objects.Find(g => g.name == name && g.activeInHierarchy); }

		internal void Remove()
		{
			destroyed = true;
			Host.objects.Remove(this);
			foreach (var g in Host.objects.ToArray())
				if (g.transform.parent == transform) g.Remove();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Host.Call(this, methodName)); }

		public void StartCoroutine(IEnumerator routine) { new Host.Routine { owner = this, body = routine }.Next(); }

		public static void print(object message) { Console.Error.WriteLine(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		public Vector3 localPosition;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// A new parent keeps the world position, as in the engine.
		public Transform parent
		{
			get { return parentTransform; }
			set { var p = position; parentTransform = value; position = p; }
		}

		public Transform root { get { return parent == null ? this : parent.root; } }
	}

	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Keeps its parameters where they can be read; a trigger stays set.
	public class Animator : Component
	{
		public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	// Sprites and clips are blank placeholders with a name.
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public bool flipX;
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		// No sound device: plays nothing.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Slider : Component
	{
		public float value;
	}
}
