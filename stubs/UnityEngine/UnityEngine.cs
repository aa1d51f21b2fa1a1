// Stand-in for the Unity engine, which is not on these machines: only the members the game's
// scripts call, plus Engine, the host's part (run a loaded scene, step a frame, clear the scene).
// It renders, simulates and plays nothing.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

		// Like Unity's, both see active objects only.
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		// Unity calls Awake, Start, Update and the rest by name, private or not.
		internal void Call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			parent.children.Remove(this);
			parent.children.Insert(System.Math.Min(index, parent.children.Count), this);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Collider : Component { }

	public class AudioClip : Object { }

	public class Sprite : Object { }

	/// <summary>Plays nothing; keeps what it was told and whether it was played.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}

	/// <summary>Stands in for the slot's slide animation: "Pos" moves the local x there at once.</summary>
	public class Animator : Behaviour
	{
		public void SetFloat(string name, float value)
		{
			if (name == "Pos")
				transform.localPosition.x = value;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		// Set by the host, as tilting the device would.
		public static Vector3 acceleration;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		// Stand-in only: the scene the last LoadLevel or LoadLevelAsync asked for, by build index
		// or name; the host loads it.
		public static string requestedLevel;

		public static void LoadLevel(int index) { Request(index.ToString()); }

		public static void LoadLevelAsync(string name) { Request(name); }

		static void Request(string level)
		{
			requestedLevel = level;
			System.Console.WriteLine("LoadLevel " + level);
		}

		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL " + url); }
	}

	/// <summary>
	/// Not Unity's: the host's part. Awake runs on every active object of a loaded scene, then
	/// Start on each still active when its turn comes; each frame starts what has been switched on
	/// since, then runs Update, the due Invokes and LateUpdate.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

		public static void Clear()
		{
			objects.Clear();
			invokes.Clear();
		}

		public static void Run(int buildIndex)
		{
			Application.loadedLevel = buildIndex;
			Wake();
		}

		public static void Step(float seconds)
		{
			Wake();
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			CallRunning("Update");
			foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(invoke);
				invoke.target.Call(invoke.method);
			}
			CallRunning("LateUpdate");
		}

		static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.behaviours).ToList();

		static void Wake()
		{
			foreach (var b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
			{
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (var b in Behaviours())
			{
				if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					b.Call("Start");
				}
			}
		}

		static void CallRunning(string method)
		{
			foreach (var b in Behaviours())
			{
				if (b.enabled && b.gameObject.activeInHierarchy)
					b.Call(method);
			}
		}
	}
}
