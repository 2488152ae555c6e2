// Stand-in for the Unity engine, the host of the scripts in src/: not the engine itself, only the
// members that the scripts call, plus Engine, the frame loop that calls the scripts as the engine
// would. There is no renderer, sound or device: logs, sounds and vibration are lines on stderr.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Only null tests false here, whereas in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool (Object o) {
			return o != null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Here Awake waits for the next Engine.Frame, whereas Unity calls it during AddComponent
		/// on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		// Finds active objects only, as the engine does.
		public static GameObject Find (string name) {
			return Engine.objects.Find(o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal object Call (string method) {
			return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
		}

		public void Invoke (string method, float time) {
			Engine.invokes.Add(new Engine.Call { behaviour = this, method = method, due = Time.time + time });
		}

		public void InvokeRepeating (string method, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Call { behaviour = this, method = method, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke (string method) {
			Engine.invokes.RemoveAll(c => c.behaviour == this && c.method == method);
		}

		// Runs the coroutine at once up to its first yield; the frame loop resumes it from the next frame on.
		public void StartCoroutine (string method) {
			// The values the routine yields are never read, so each yield resumes one frame later,
			// whereas Unity would honour a wait such as WaitForSeconds; Unity also returns a
			// Coroutine rather than nothing.
			IEnumerator routine = (IEnumerator)Call(method);
			Engine.Routine r = new Engine.Routine { behaviour = this, method = method, routine = routine, frame = Engine.frame };
			Engine.routines.Add(r);
			if (!routine.MoveNext()) Engine.routines.Remove(r);
		}

		public void StopCoroutine (string method) {
			Engine.routines.RemoveAll(r => r.behaviour == this && r.method == method);
		}

		public void StopAllCoroutines () {
			Engine.routines.RemoveAll(r => r.behaviour == this);
		}
	}

	// The frame loop and scene loading that the engine does around the scripts.
	public static class Engine {
		internal class Call { public MonoBehaviour behaviour; public string method; public float due, rate; }
		internal class Routine { public MonoBehaviour behaviour; public string method; public IEnumerator routine; public int frame; }

		// Code that builds each scene, by index.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static bool quit;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Call> invokes = new List<Call>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int frame;

		// Drops every object of the current scene and builds scene i.
		public static void Load (int i) {
			objects = new List<GameObject>();
			invokes.Clear();
			routines.Clear();
			scenes[i]();
		}

		static List<MonoBehaviour> Running () {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
				if (o.activeSelf)
					foreach (Component c in o.components)
						if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		static bool Live (MonoBehaviour b) {
			return b.gameObject.activeSelf && objects.Contains(b.gameObject);
		}

		// Runs one frame of the given length.
		public static void Frame (float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> list = Running();
			foreach (MonoBehaviour b in list)
				if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
			foreach (MonoBehaviour b in list)
				if (!b.started && b.enabled && Live(b)) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in list)
				if (b.enabled && Live(b)) b.Call("Update");
			foreach (Call c in invokes.ToArray()) {
				if (c.due > Time.time || !invokes.Contains(c) || !Live(c.behaviour)) continue;
				if (c.rate > 0) c.due += c.rate;
				else invokes.Remove(c);
				c.behaviour.Call(c.method);
			}
			foreach (Routine r in routines.ToArray())
				if (r.frame < frame && routines.Contains(r) && Live(r.behaviour) && !r.routine.MoveNext())
					routines.Remove(r);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		// Critically damped ease toward target: the exact solution of the spring over one frame.
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			float omega = 2.0f / Math.Max(0.0001f, smoothTime);
			float t = Time.deltaTime;
			float e = (float)Math.Exp(-omega * t);
			Vector3 c = current - target;
			Vector3 k = currentVelocity + c * omega;
			currentVelocity = (currentVelocity - k * (omega * t)) * e;
			return target + (c + k * t) * e;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x; this.y = y; this.z = z; this.w = w;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);

		// Turns by the given degrees about the object's own axes, z first, then x, then y.
		public void Rotate (float xAngle, float yAngle, float zAngle) {
			rotation = rotation * Axis(yAngle, 0, 1, 0) * Axis(xAngle, 1, 0, 0) * Axis(zAngle, 0, 0, 1);
		}

		static Quaternion Axis (float degrees, float x, float y, float z) {
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
		}
	}

	// A plain orthographic camera, 10 units high and 9:16 wide.
	public class Camera : Behaviour {
		/// <summary>
		/// The view has a fixed size here, whereas Unity uses the camera's orthographicSize and the
		/// screen's aspect.
		/// </summary>
		const float Height = 10.0f, Width = Height * 9.0f / 16.0f;

		public static Camera main {
			// Takes the first active object with a Camera, whereas Unity looks for an enabled
			// camera tagged MainCamera.
			get { return Engine.objects.Find(o => o.activeSelf && o.GetComponent<Camera>() != null)?.GetComponent<Camera>(); }
		}

		public Vector3 WorldToViewportPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / Width + 0.5f, d.y / Height + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 p) {
			return transform.position + new Vector3((p.x - 0.5f) * Width, (p.y - 0.5f) * Height, p.z);
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool (string name) {
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			Console.Error.WriteLine("PlayOneShot " + clip.name);
		}
	}

	public class Renderer : Behaviour {
	}

	public class Canvas : Behaviour {
	}

	public class AsyncOperation {
	}

	public static class Application {
		public static void Quit () {
			Engine.quit = true;
		}

		public static AsyncOperation LoadLevelAsync (int index) {
			// Loads at once, before the call returns, whereas Unity loads over later frames.
			Engine.Load(index);
			return new AsyncOperation();
		}
	}

	public static class Input {
		public static Vector3 acceleration;
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>
		/// Never gives 1.0, whereas Unity's value includes both 0.0 and 1.0.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		public static int Range (int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return Math.Min(max, Math.Max(min, value));
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Handheld {
		public static void Vibrate () {
			Console.Error.WriteLine("Vibrate");
		}
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}
