// Plain stand-in for the game engine's UnityEngine and UnityEngine.SocialPlatforms, not the engine: a list of scene
// objects whose scripts get Start, Update, coroutines and messages, with the input, time and prefs that the host sets.
// Nothing is drawn and no physics runs: the host delivers contacts with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class HideInInspector : Attribute {
	}

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(GameObject obj, double until)> destroys = new List<(GameObject, double)>();
		static List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)>();
		static double time;

		public static void NewScene() {
			objects.Clear();
			destroys.Clear();
			routines.Clear();
		}

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			// Only Start and Update are called, unlike Unity, which also calls Awake, OnEnable,
			// FixedUpdate and LateUpdate.
			List<MonoBehaviour> scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour script in scripts) {
				if (!script.started) {
					script.started = true;
					script.Call("Start");
				}
			}
			foreach (MonoBehaviour script in scripts) {
				script.Call("Update");
			}
			// Coroutines resume even after their script's object is deactivated or destroyed,
			// while Unity stops them.
			foreach (var r in routines.ToList()) {
				if (time >= r.until) {
					routines.Remove(r);
					Run(r.routine);
				}
			}
			foreach (var d in destroys.ToList()) {
				if (time >= d.until) {
					destroys.Remove(d);
					d.obj.Leave();
				}
			}
		}

		internal static void Run(IEnumerator routine) {
			if (routine.MoveNext()) {
				routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		internal static void Destroy(GameObject obj, float seconds) {
			destroys.Add((obj, time + seconds));
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// The clone keeps the original's name, where Unity appends (Clone).
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			return original.Clone(null);
		}

		/// <summary>
		/// The rotation is ignored.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = original.Clone(null);
			clone.transform.position = position;
			return clone;
		}

		/// <summary>
		/// Only game objects can be destroyed here, and no OnDestroy is called, unlike Unity.
		/// </summary>
		public static void Destroy(GameObject obj, float t = 0) {
			Engine.Destroy(obj, t);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		// A prefab is an asset, not in the scene, until it is instantiated.
		public GameObject(string name, bool prefab = false) {
			this.name = name;
			transform = new Transform { gameObject = this };
			if (!prefab) {
				Engine.objects.Add(this);
			}
		}

		public bool activeSelf {
			get { return active; }
		}

		internal bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}

		/// <summary>
		/// With no receiving method nothing happens, while Unity's default requires a receiver and
		/// logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
				script.Call(methodName, value);
			}
		}

		internal GameObject Clone(Transform parent) {
			GameObject clone = new GameObject(name) { tag = tag, active = active };
			clone.transform.parent = parent;
			clone.transform.local = transform.local;
			clone.transform.localScale = transform.localScale;
			foreach (Component component in components) {
				clone.components.Add(component.CloneTo(clone));
			}
			foreach (Transform child in transform) {
				child.gameObject.Clone(clone.transform);
			}
			return clone;
		}

		/// <summary>
		/// References to a dropped object stay non-null, unlike Unity, where a destroyed object
		/// compares equal to null.
		/// </summary>
		internal void Leave() {
			transform.parent = null;
			Drop();
		}

		void Drop() {
			Engine.objects.Remove(this);
			foreach (Transform child in transform) {
				child.gameObject.Drop();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		// Each clone gets its own copy of a List field, as the engine's serialization gives it.
		internal Component CloneTo(GameObject owner) {
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (field.GetValue(this) is List<GameObject> list) {
					field.SetValue(clone, new List<GameObject>(list));
				}
			}
			return clone;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Run(routine);
		}

		internal void Call(string method, params object[] args) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class Transform : Component, IEnumerable {
		internal Vector3 local;
		Transform up;
		List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// The parent's rotation and scale are ignored, while Unity applies both to a child's world
		/// position.
		/// </summary>
		public Vector3 position {
			get { return up == null ? local : up.position + local; }
			set { local = up == null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = world;
			}
		}

		public void Translate(float x, float y, float z) {
			local += new Vector3(x, y, z);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public void Normalize() {
			float length = magnitude;
			if (length > 0) {
				x /= length;
				y /= length;
			}
		}

		public static Vector2 operator *(Vector2 v, float f) {
			return new Vector2(v.x * f, v.y * f);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return Math.Max(min, Math.Min(max, value));
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		// The upper bound is left out.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode {
		Escape
	}

	// The host sets what is held.
	public static class Input {
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		public static HashSet<string> keys = new HashSet<string>();

		/// <summary>
		/// The button number is ignored.
		/// </summary>
		public static bool GetMouseButton(int button) {
			return mouseHeld;
		}

		public static bool GetKey(string name) {
			return keys.Contains(name);
		}

		public static bool GetKey(KeyCode key) {
			return GetKey(key.ToString());
		}
	}

	public static class Screen {
		/// <summary>
		/// A fixed screen size, while Unity reports the device's.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public class Camera : Component {
		public static Camera main;

		// An orthographic camera ten units high, the screen's middle at 0.
		public Vector3 ScreenToWorldPoint(Vector3 point) {
			float unit = 10f / Screen.height;
			return new Vector3((point.x - Screen.width / 2f) * unit, (point.y - Screen.height / 2f) * unit, 0);
		}
	}

	// Kept in a text file in the working directory, as the engine keeps them between launches.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key) {
			return Prefs.TryGetValue(key, out int value) ? value : 0;
		}

		/// <summary>
		/// Every set writes the file at once, while Unity writes on Save or at quit.
		/// </summary>
		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll() {
			Prefs.Clear();
			Save();
		}

		static void Save() {
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class AudioSource : Component {
		public float pitch = 1;

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class Animator : Component {
		public string state;

		public void Play(string stateName) {
			state = stateName;
		}
	}

	public static class Application {
		public static bool isQuitting;

		/// <summary>
		/// Only sets the flag the host's loop checks, while Unity ends the application.
		/// </summary>
		public static void Quit() {
			isQuitting = true;
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Component {
		public bool enabled = true;
	}

	public class BoxCollider2D : Collider2D {
	}

	public class Collision2D {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}
	}

	public static class Social {
		public static ISocialPlatform Active;

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievement, double progress, Action<bool> callback) {
			Active.ReportProgress(achievement, progress, callback);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievement, double progress, Action<bool> callback);
	}

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
