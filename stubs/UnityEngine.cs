// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts,
// the host in example/ and the tests call, written from those callers. PlayerLoop.Frame is the
// host's call for one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString () => $"({x:0.#}, {y:0.#}, {z:0.#})";
	}

	/// <summary>
	/// Holds only its angles in degrees; the heading is eulerAngles.y.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Collider : Component
	{
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();
		Vector3 local;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		public int childCount => children.Count;

		public Vector3 position {
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}

		public Transform GetChild (int index) => children [index];
		public IEnumerator GetEnumerator () => children.GetEnumerator ();

		public void SetParent (Transform newParent)
		{
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = newParent;
			parent?.children.Add (this);
			position = world;
		}

		public void LookAt (Vector3 target)
		{
			Vector3 d = target - position;
			rotation.eulerAngles = new Vector3 (0, (float)((Math.Atan2 (d.x, d.z) * 180 / Math.PI + 360) % 360), 0);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine (string methodName)
		{
			if (PlayerLoop.Send (this, methodName) is IEnumerator routine)
				PlayerLoop.Resume (routine);
		}
	}

	public class GameObject
	{
		internal readonly List<Component> components = new List<Component> ();
		public string name;
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// The new object belongs to the scene being loaded.
		/// </summary>
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			PlayerLoop.scene.Add (this);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public Component GetComponent (string type) => components.Find (c => c.GetType ().Name == type);
		public bool CompareTag (string value) => tag == value;
		public static GameObject FindGameObjectWithTag (string value) => PlayerLoop.scene.Find (o => o.tag == value && o.activeInHierarchy);

		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ())
				PlayerLoop.Send (script, methodName, value);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		internal static float time;
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) => ints.TryGetValue (key, out int value) ? value : 0;
		public static bool HasKey (string key) => ints.ContainsKey (key);

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}

		public static void DeleteAll ()
		{
			ints.Clear ();
		}
	}

	/// <summary>
	/// Unity's order of a frame: a pending scene load, Start of the scripts that have not started
	/// (and of those that a Start activates), Update, then the coroutines whose wait is over.
	/// </summary>
	public static class PlayerLoop
	{
		public static readonly List<GameObject> scene = new List<GameObject> ();
		static readonly List<(IEnumerator routine, float until)> routines = new List<(IEnumerator, float)> ();

		public static void Frame (float seconds)
		{
			if (SceneManager.pending != null) {
				scene.Clear ();
				routines.Clear ();
				SceneManager.active.name = SceneManager.pending;
				SceneManager.pending = null;
				SceneManager.builders [SceneManager.active.name] ();
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> fresh;
			while ((fresh = Scripts ().Where (s => !s.started).ToList ()).Count > 0) {
				foreach (MonoBehaviour script in fresh) {
					script.started = true;
					Send (script, "Start");
				}
			}
			foreach (MonoBehaviour script in Scripts ().ToList ())
				if (script.gameObject.activeInHierarchy)
					Send (script, "Update");
			foreach (var waiting in routines.Where (r => r.until <= Time.time).ToList ()) {
				routines.Remove (waiting);
				Resume (waiting.routine);
			}
		}

		static IEnumerable<MonoBehaviour> Scripts () => scene.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ());

		internal static void Resume (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>
		/// Calls a message by name, private or public; a script without it is skipped, and what the
		/// message throws is logged.
		/// </summary>
		internal static object Send (MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo method = script.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				return method?.Invoke (script, args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
				return null;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>
		/// The host registers each scene's builder under the name that the scripts load.
		/// </summary>
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static string pending;
		internal static Scene active;

		public static Scene GetActiveScene () => active;

		/// <summary>
		/// The new scene replaces the old at the start of the next frame.
		/// </summary>
		public static void LoadScene (string sceneName)
		{
			if (builders.ContainsKey (sceneName))
				pending = sceneName;
			else
				Debug.Log ("Scene '" + sceneName + "' couldn't be loaded");
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		/// <summary>
		/// What a click runs, as the Inspector's On Click list names it.
		/// </summary>
		public Action onClick;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
