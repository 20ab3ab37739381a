// A plain stand-in for the Unity engine, which no package serves: only the members that the game's
// scripts call, each doing its work in the simplest way. The host (example/) sets Time and Input,
// calls the message methods and steps the coroutines once a frame.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = System.Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	// Keeps the three angles it was made from.
	public struct Quaternion {
		public float x, y, z;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { x = x, y = y, z = z };
	}

	public static class Mathf {
		public static float Abs (float f) => System.Math.Abs(f);
		public static float Sign (float f) => f >= 0 ? 1 : -1;
	}

	// The host sets deltaTime to the frame's length times timeScale and adds it to time.
	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets the touches of each frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
	}

	public class Object {
		public string name;
	}

	public class GameObject : Object {
		public bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}
		public GameObject gameObject => this;
		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	// Every transform is a root, so its local position is its position.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion localRotation;
		public Vector3 localPosition { get => position; set => position = value; }
		public void Translate (Vector3 v) { position = position + v; }
	}

	public class Collider : Component { }

	public class WaitForSeconds {
		public readonly float until;
		public WaitForSeconds (float seconds) { until = Time.time + seconds; }
	}

	public class MonoBehaviour : Component {
		readonly List<IEnumerator> routines = new List<IEnumerator>(), started = new List<IEnumerator>();
		// Runs the routine to its first yield at once; StepCoroutines goes on with it from the next frame.
		public void StartCoroutine (IEnumerator routine) {
			if (Step(routine)) started.Add(routine);
		}
		// Called by the host once a frame, after the Updates.
		public void StepCoroutines () {
			routines.RemoveAll(r => !Step(r));
			routines.AddRange(started);
			started.Clear();
		}
		static bool Step (IEnumerator r) => r.Current is WaitForSeconds w && Time.time < w.until || r.MoveNext();
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		// The clip last played, so a run can show it.
		public AudioClip played;
		public void PlayOneShot (AudioClip clip) { played = clip; }
	}

	public class AnimationState {
		public float speed = 1, length = 1;
	}

	// A clip with another queued behind it ends after length / speed; the last clip keeps playing.
	public class Animation : Component {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string current, queued;
		float started;
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public void CrossFade (string name) {
			current = name;
			queued = null;
			started = Time.time;
		}
		public void CrossFadeQueued (string name) { queued = name; }
		public string playing {
			get {
				if (queued != null && Time.time >= started + this[current].length / this[current].speed) {
					started += this[current].length / this[current].speed;
					current = queued;
					queued = null;
				}
				return current;
			}
		}
		public bool IsPlaying (string name) => playing == name;
	}

	public static class Debug {
		public static void Log (object message) { System.Console.WriteLine(message); }
	}

	// There is no store app here: the address is printed.
	public static class Application {
		public static void OpenURL (string url) { System.Console.WriteLine("OpenURL " + url); }
	}

	// Kept in a plain file of key=value lines; a test can point path at a file of its own.
	public static class PlayerPrefs {
		public static string path = "playerprefs.txt";
		static Dictionary<string, string> Read () => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();
		public static int GetInt (string key, int defaultValue) => Read().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
		public static void SetInt (string key, int value) {
			var d = Read();
			d[key] = value.ToString();
			File.WriteAllLines(path, d.Select(p => p.Key + "=" + p.Value));
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
