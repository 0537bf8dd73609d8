// Stand-in for the Unity engine, which is not Unity: only the members that the scripts, WayPoint
// and the example call, each doing its plain work. It renders and simulates nothing; the host
// (example/) sets what the physics would, such as wheel rpm, velocity, contacts and triggers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null counts as false here; Unity's bool conversion is also false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Object exists) {
			return exists != null;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			scene.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)GetComponent(typeof(Transform)); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)GetComponent(typeof(ParticleSystem)); } }

		public static GameObject Find(string name) {
			// Finds inactive objects too, unlike Unity's GameObject.Find, which returns only
			// active ones.
			return scene.Find(found => found.name == name);
		}

		// An active object wakes a script as it is added; an inactive one when it is activated,
		// so that the fields a scene sets are there for Awake.
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeSelf) {
				SetActive(true);
			}
			return component;
		}

		public void SetActive(bool value) {
			activeSelf = value;
			if (!value) {
				return;
			}
			foreach (Component component in components.ToArray()) {
				if (component is MonoBehaviour script && !script.awake) {
					script.awake = true;
					script.Call("Awake");
				}
			}
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		/// <summary>
		/// A message that no script takes is dropped in silence; Unity's SendMessage by default
		/// logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component component in components.ToArray()) {
				(component as MonoBehaviour)?.Call(methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		T Get<T>() where T : Component {
			return gameObject.GetComponent(typeof(T)) as T;
		}

		public Transform transform { get { return Get<Transform>(); } }
		public Rigidbody rigidbody { get { return Get<Rigidbody>(); } }
		public Collider collider { get { return Get<Collider>(); } }
		public AudioSource audio { get { return Get<AudioSource>(); } }
		public GUIText guiText { get { return Get<GUIText>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		// Scripts may keep their messages private, so they are found by name.
		internal void Call(string message, params object[] args) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	// The engine's part of a frame: Start once, then FixedUpdate and Update, on the enabled
	// scripts of the active objects.
	public static class PlayerLoop {
		public static void Frame(float seconds) {
			// deltaTime has no cap here, where Unity limits it by Time.maximumDeltaTime, so
			// Frame(7) passes 7 seconds times the scale.
			Time.deltaTime = seconds * Time.timeScale;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject found in GameObject.scene.ToArray()) {
				foreach (Component component in found.components) {
					if (found.activeSelf && component is MonoBehaviour script) {
						scripts.Add(script);
					}
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.enabled && !script.started) {
					script.started = true;
					script.Call("Start");
				}
			}
			// FixedUpdate runs once per frame here, whatever the frame's length; Unity runs it
			// once per fixedDeltaTime step, which can be zero or several times a frame.
			foreach (string message in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour script in scripts) {
					if (script.enabled) {
						script.Call(message);
					}
				}
			}
		}

		public static void Reset() {
			GameObject.scene.Clear();
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.keys.Clear();
			Input.touches = new Touch[0];
			Application.platform = RuntimePlatform.WindowsPlayer;
		}
	}

	public static class Time {
		public static float deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public class Transform : Component {
		public Vector3 position, localEulerAngles;

		public Vector3 up { get { return Turn(new Vector3(0, 1, 0), false); } }

		// Adds the angles: exact for the wheels' turn about x, as their z stays 0.
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			return Turn(position - this.position, true);
		}

		// Unity turns about z, then x, then y; the inverse goes back the other way.
		internal Vector3 Turn(Vector3 v, bool inverse) {
			Vector3 a = localEulerAngles;
			if (inverse) {
				return About(About(About(v, -a.y, 1), -a.x, 0), -a.z, 2);
			}
			return About(About(About(v, a.z, 2), a.x, 0), a.y, 1);
		}

		static Vector3 About(Vector3 v, float degrees, int axis) {
			float c = (float)Math.Cos(degrees * Math.PI / 180), s = (float)Math.Sin(degrees * Math.PI / 180);
			if (axis == 0) {
				return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			}
			if (axis == 1) {
				return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
			}
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}

	public class Rigidbody : Component {
		public float mass = 1, drag;
		public Vector3 velocity, centerOfMass, inertiaTensor;
		public Quaternion inertiaTensorRotation;

		public void AddRelativeForce(float x, float y, float z) {
			// Changes velocity at once by force times fixedDeltaTime over mass; Unity applies the
			// force in the next physics step.
			velocity += transform.Turn(new Vector3(x, y, z), false) * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class WheelCollider : Collider {
		/// <summary>
		/// rpm is writable here and nothing updates it, unlike Unity, where physics computes it and
		/// it is read-only; the torques move nothing.
		/// </summary>
		public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, suspensionDistance = 0.1f, rpm;
		/// <summary>
		/// These are fields here, so a test can set stiffness in place; in Unity they are
		/// properties that return a copy of the struct, which must be assigned back.
		/// </summary>
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
	}

	public struct WheelFrictionCurve {
		public float stiffness;
	}

	public class Collision {
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Collider thisCollider;
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		// Every solid collider other than a wheel is flat ground through its position.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 unit = direction * (1 / direction.magnitude);
			bool hit = false;
			foreach (GameObject found in GameObject.scene) {
				Collider ground = (Collider)found.GetComponent(typeof(Collider));
				float distance = (found.transform.position.y - origin.y) / unit.y;
				if (ground != null && !ground.isTrigger && !(ground is WheelCollider) && distance >= 0 && distance <= maxDistance) {
					maxDistance = distance;
					hitInfo.point = origin + unit * distance;
					hit = true;
				}
			}
			return hit;
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;

		public bool HitTest(Vector2 position) {
			Rect r = pixelInset;
			return position.x >= r.x && position.x < r.x + r.width && position.y >= r.y && position.y < r.y + r.height;
		}
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum KeyCode { S }

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> keys = new HashSet<string>();
		public static Touch[] touches = new Touch[0];

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetKey(string name) {
			return keys.Contains(name);
		}

		public static bool GetKey(KeyCode key) {
			return GetKey(key.ToString().ToLower());
		}
	}

	public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		// Draws nothing: there is no renderer here.
		public static void DrawLine(Vector3 start, Vector3 end) {
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return a + -b;
		}

		public static Vector3 operator -(Vector3 a) {
			return a * -1;
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1 };
	}

	public static class Mathf {
		public const float Rad2Deg = 180 / (float)Math.PI;

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp(t, 0, 1);
		}

		public static float Round(float f) {
			return (float)Math.Round(f);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max) {
			return Math.Clamp(value, min, max);
		}

		public static float Atan2(float y, float x) {
			return (float)Math.Atan2(y, x);
		}
	}
}
