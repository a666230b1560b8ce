// A plain stand-in for the Unity engine, which can't be had here: only the members the scripts in
// src/ call, plus Engine, with which the engine's side makes objects, sets input and plays frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp (Color from, Color to, float t) {
			t = Mathf.Clamp01 (t);
			return new Color (from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf {
		public static float Clamp01 (float v) => v < 0 ? 0 : v > 1 ? 1 : v;
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public static class Debug {
		public static void Break () { Engine.paused = true; }
		public static void LogError (object message) { Console.Error.WriteLine (message); }
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s, so every frame has the same length; in Unity deltaTime is measured and
		/// changes from frame to frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static int frameCount { get; internal set; }
		// Frames played so far, and the count at the last Single scene load.
		internal static int played, loadedAt;
		internal static float time => played * deltaTime;
		public static float timeSinceLevelLoad => (played - loadedAt) * deltaTime;
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		// Set by the engine's side: whether mouse button 0 is held, where the mouse is, the touches.
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool GetMouseButton (int button) => button == 0 && mouseHeld;
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public class Object {
		/// <summary>
		/// Copies only the original's own components, position and scale; Unity's Instantiate
		/// copies the whole hierarchy, children included.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Transform parent) {
			GameObject copy = new GameObject (original.name);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform)
					continue;
				Component clone = (Component)c.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			copy.transform.SetParent (parent);
			return copy;
		}
	}

	public class GameObject : Object {
		public string name;
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found) where T : Component {
			foreach (Component c in t.gameObject.components)
				if (c is T match)
					found.Add (match);
			foreach (Transform child in t.children)
				Collect (child, found);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position {
			// Adds only the parent's position and leaves out its rotation and scale, which Unity's
			// position takes into account.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		internal void SetParent (Transform p) {
			parent = p;
			p?.children.Add (this);
		}
	}

	public class Behaviour : Component { }

	public class AudioSource : Behaviour { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (new Engine.Routine { steps = routine });
		}

		internal void Send (string message) {
			MethodInfo m = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, null);
		}
	}

	/// <summary>The engine's side: plays frames over every behaviour made, and starts afresh.</summary>
	public static class Engine {
		internal class Routine {
			public IEnumerator steps;
			public int frame;
			public Func<bool> ready;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		static List<Routine> routines = new List<Routine> ();
		internal static bool paused;

		public static void Run (int frames) {
			for (int f = 0; f < frames && !paused; f++) {
				Time.frameCount++;
				MonoBehaviour[] all = objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToArray ();
				foreach (MonoBehaviour b in all)
					if (!b.awoken) {
						b.awoken = true;
						// Awake is sent at the start of the next frame played; Unity sends it as
						// soon as the component is added.
						b.Send ("Awake");
					}
				foreach (MonoBehaviour b in all)
					if (!b.started) {
						b.started = true;
						b.Send ("Start");
					}
				foreach (MonoBehaviour b in all)
					b.Send ("FixedUpdate");
				foreach (MonoBehaviour b in all)
					b.Send ("Update");
				// A routine goes on in a later frame than it yielded in, once what it waits for is ready.
				foreach (Routine r in routines.ToArray ())
					if (r.frame < Time.frameCount && r.ready ()) {
						routines.Remove (r);
						Step (r);
					}
				Time.played++;
			}
		}

		internal static void Step (Routine r) {
			if (!r.steps.MoveNext ())
				return;
			r.frame = Time.frameCount;
			object wait = r.steps.Current;
			if (wait is WaitForSeconds w) {
				float until = Time.time + w.seconds;
				r.ready = () => Time.time >= until;
			} else if (wait is AsyncOperation op) {
				r.ready = () => op.isDone;
			} else {
				r.ready = () => true;
			}
			routines.Add (r);
		}

		public static void Reset () {
			objects.Clear ();
			routines.Clear ();
			paused = false;
			Time.frameCount = Time.played = 0;
			Input.mouseHeld = false;
			Input.mousePosition = new Vector3 ();
			Input.touches = new Touch[0];
			Screen.width = 800;
			Screen.height = 600;
			SceneManager.LoadScene (0, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public int fontSize;
	}

	public class Image : Component {
		public Color color;
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		// Held one above the build index, so that a Scene never set reads -1.
		int indexPlusOne;
		internal Scene (int buildIndex) { indexPlusOne = buildIndex + 1; }
		public int buildIndex => indexPlusOne - 1;
	}

	public static class SceneManager {
		static List<int> open = new List<int> { 0 };
		static int active;

		public static int sceneCount => open.Count;
		public static Scene GetSceneAt (int n) => new Scene (open[n]);
		public static Scene GetSceneByBuildIndex (int i) => new Scene (open.Contains (i) ? i : -1);
		public static Scene GetActiveScene () => new Scene (active);

		public static void SetActiveScene (Scene scene) { active = scene.buildIndex; }

		/// <summary>
		/// Takes effect at once and ignores mode, so even Additive closes every other scene; in
		/// Unity the load completes in a later frame and Additive keeps open scenes.
		/// </summary>
		public static void LoadScene (int i, LoadSceneMode mode) {
			open.Clear ();
			open.Add (i);
			active = i;
			Time.loadedAt = Time.played;
		}

		/// <summary>
		/// Adds the scene at once and returns an operation already done, whatever the mode; in
		/// Unity the load finishes over later frames and Single closes the other scenes.
		/// </summary>
		public static AsyncOperation LoadSceneAsync (int i, LoadSceneMode mode) {
			open.Add (i);
			return new AsyncOperation { isDone = true };
		}

		public static AsyncOperation UnloadSceneAsync (int i) {
			open.Remove (i);
			return new AsyncOperation { isDone = true };
		}
	}
}
