// A plain stand-in for the Unity engine: only what src/ calls, and Engine, the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : new Vector3 ();

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
		public static Vector3 operator * (float f, Vector3 v) => v * f;

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
		public static Vector3 ClampMagnitude (Vector3 v, float maxLength) => v.magnitude > maxLength ? v.normalized * maxLength : v;

		public static Vector3 Slerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0, 1);
			Vector3 from = a.normalized, to = b.normalized;
			float cos = Math.Clamp (from.x * to.x + from.y * to.y + from.z * to.z, -1, 1), angle = MathF.Acos (cos) * t;
			Vector3 across = (to - from * cos).normalized;
			across = across.magnitude > 0 ? across : new Vector3 (-from.z, 0, from.x);
			return (from * MathF.Cos (angle) + across * MathF.Sin (angle)) * (a.magnitude + (b.magnitude - a.magnitude) * t);
		}

		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	// An orientation only as far as src/ carries it: the facing it gives.
	public struct Quaternion {
		internal Vector3 forward;
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation = new Quaternion { forward = new Vector3 (0, 0, 1) };
		public Vector3 forward { get => rotation.forward; set => rotation.forward = value.normalized; }
	}

	public class Object {
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		public static void Destroy (GameObject obj) => Engine.doomed.Add (obj);

		public static T FindObjectOfType<T> () => Engine.Live ().OfType<T> ().FirstOrDefault ();

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject (original.name);
			clone.transform = new Transform { position = position, rotation = rotation };
			original.components.ForEach (c => clone.Add ((Component) c.MemberwiseClone ()));
			return clone;
		}
	}

	public class GameObject : Object {
		public string name;
		public bool activeSelf = true;
		public Transform transform = new Transform ();
		internal List<Component> components = new ();

		// One made out of the scene is a prefab: only its copies run.
		public GameObject (string name, bool inScene = true) {
			this.name = name;
			if (inScene) {
				Engine.objects.Add (this);
			}
		}

		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new () => (T) Add (new T ());

		internal Component Add (Component c) {
			c.gameObject = this;
			components.Add (c);
			Engine.Call (c, "Awake");
			return c;
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }

	public class Component : Object {
		internal bool started;
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.components.OfType<T> ().FirstOrDefault ();
		// Objects have no children here.
		public T GetComponentInChildren<T> () => GetComponent<T> ();

		public void SendMessage (string methodName, object value, SendMessageOptions options) =>
			gameObject.components.ForEach (c => Engine.Call (c, methodName, value));
	}

	public class MonoBehaviour : Component {
		public void Invoke (string methodName, float time) => Engine.Later (this, time, () => Engine.Call (this, methodName));

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) {
				Engine.Later (this, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine (routine));
			}
		}
	}

	public class WaitForSeconds (float seconds) {
		internal float seconds = seconds;
	}

	public class Animator : Component {
		public Dictionary<string, bool> bools = new ();
		public List<string> triggers = new ();

		public void SetBool (string name, bool value) => bools[name] = value;
		/// <summary>
		/// Triggers are only appended and never reset in this stub, unlike Unity, where a
		/// transition consumes a trigger.
		/// </summary>
		public void SetTrigger (string name) => triggers.Add (name);
	}

	// Every collider is a sphere about its object's position.
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class CharacterController : Collider {
		/// <summary>
		/// Moves only by the horizontal speed, with no gravity or collisions, unlike Unity's
		/// SimpleMove, which applies gravity.
		/// </summary>
		public void SimpleMove (Vector3 speed) => transform.position += new Vector3 (speed.x, 0, speed.z) * Time.deltaTime;
	}

	public class Collision { }

	public static class Physics {
		public static Collider[] OverlapSphere (Vector3 position, float radius) =>
			Engine.Live ().OfType<Collider> ().Where (c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray ();
	}

	public static class Input {
		public static Dictionary<string, float> axes = new ();
		public static HashSet<string> buttonsDown = new ();

		/// <summary>
		/// An axis that has not been set reads 0 in this stub, unlike Unity, which throws for an
		/// axis missing from its input settings.
		/// </summary>
		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);
		public static bool GetButtonDown (string buttonName) => buttonsDown.Contains (buttonName);
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Engine {
		public static List<GameObject> objects = new ();
		internal static List<GameObject> doomed = new ();
		static List<(Component owner, float at, Action call)> timers = new ();
		static HashSet<(Collider, Collider)> touching = new ();
		static float time;

		internal static List<Component> Live () => objects.Where (o => o.activeSelf).SelectMany (o => o.components).ToList ();

		internal static void Call (object target, string methodName, object value = null) {
			MethodInfo m = target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { value });
		}

		internal static void Later (Component owner, float seconds, Action call) => timers.Add ((owner, time + seconds, call));

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			foreach (Component c in Live ().Where (c => !c.started)) {
				c.started = true;
				Call (c, "Start");
			}
			Live ().Where (c => c.started).ToList ().ForEach (c => Call (c, "Update"));
			var due = timers.Where (t => t.at <= time).ToList ();
			timers.RemoveAll (due.Contains);
			due.Where (t => t.owner).ToList ().ForEach (t => t.call ());

			// Colliders that start to overlap: each object hears of the other.
			HashSet<(Collider, Collider)> now = new ();
			List<Collider> colliders = Live ().OfType<Collider> ().ToList ();
			foreach (Collider a in colliders) {
				foreach (Collider b in colliders) {
					// Overlap messages need no Rigidbody in this stub, unlike Unity, where one of
					// the pair must have one; there are no exit or stay messages either.
					if (a.gameObject != b.gameObject && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius && now.Add ((a, b)) && !touching.Contains ((a, b))) {
						bool trigger = a.isTrigger || b.isTrigger;
						a.SendMessage (trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision (), default);
					}
				}
			}
			touching = now;

			if (SceneManager.loading != null) {
				doomed.AddRange (objects);
			}
			foreach (GameObject o in doomed) {
				o.destroyed = true;
				o.components.ForEach (c => c.destroyed = true);
				objects.Remove (o);
			}
			doomed.Clear ();
			Input.buttonsDown.Clear ();
			SceneManager.Loaded ();
		}
	}
}

namespace UnityEngine.AI {
	// No navigation mesh: the agent walks straight to its destination and stops there.
	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		public Vector3 velocity;
		Vector3? destination;

		public void SetDestination (Vector3 target) => destination = target;

		void Update () {
			velocity = Vector3.ClampMagnitude ((destination ?? transform.position) - transform.position, speed * Time.deltaTime) * (1 / Time.deltaTime);
			transform.position += velocity * Time.deltaTime;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Scene active;
		internal static string loading;
		public static event Action<Scene> sceneLoaded;

		public static void LoadScene (string sceneName) => loading = sceneName;
		public static Scene GetActiveScene () => active;

		internal static void Loaded () {
			if (loading != null) {
				active.name = loading;
				loading = null;
				sceneLoaded?.Invoke (active);
			}
		}
	}
}
