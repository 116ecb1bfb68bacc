// Stand-in for the Unity engine's object model (UnityEngine.GameObject, components, Transform,
// Time, PlayerPrefs, Camera) and a frame step for the host; Unity itself can't be had here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Behaviours below get Awake and OnEnable, or OnDisable, as their activeInHierarchy changes.</summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			foreach (Behaviour b in GetComponentsInChildren<Behaviour>()) b.Sync();
		}

		/// <summary>As in Unity: on an object active in the hierarchy, Awake and OnEnable run at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b) b.Sync();
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>This object's components, then its children's, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			for (int i = 0; i < transform.childCount; i++) found.AddRange(transform.GetChild(i).gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		/// <summary>Calls the named method, private ones included, on every behaviour of this object.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray()) if (c is Behaviour b) b.Call(methodName);
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		/// <summary>As in Unity, setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Turns about this transform's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, live;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; Sync(); } }

		/// <summary>Sends Awake once the object is first active, then OnEnable or OnDisable as the behaviour goes live or not.</summary>
		internal void Sync()
		{
			if (!gameObject.activeInHierarchy) { if (live) { live = false; Call("OnDisable"); } return; }
			if (!awoken) { awoken = true; Call("Awake"); }
			if (live != isEnabled) { live = isEnabled; Call(live ? "OnEnable" : "OnDisable"); }
		}

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Finds a message by name, private ones included, on this type or a base type.</summary>
		internal void Call(string methodName)
		{
			Type type = GetType();
			if (!messages.TryGetValue((type, methodName), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, methodName)] = m;
			}
			if (m != null) m.Invoke(this, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		class Invocation { public string method; public double next; public float rate; }
		readonly List<Invocation> invokes = new List<Invocation>();

		public static void print(object message) { Console.WriteLine(message); }

		/// <summary>On scaled time: the first call comes after delay seconds, then one every rate seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Invocation { method = methodName, next = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { invokes.Clear(); }

		/// <summary>Runs every call that is due by now, however many that is.</summary>
		internal void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
				while (invokes.Contains(inv) && inv.next <= Engine.time)
				{
					inv.next += inv.rate;
					Call(inv.method);
				}
		}
	}

	/// <summary>A perspective camera; Camera.main is the first enabled one active in the scene.</summary>
	public class Camera : Behaviour
	{
		const float fieldOfView = 60, aspect = 16f / 9f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		/// <summary>x and y run from 0 to 1 across the view; z is the depth in front, negative behind.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = v.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(0.5f + v.x / (h * aspect) / 2, 0.5f + v.y / h / 2, v.z);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	/// <summary>Kept in memory for this run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		internal static void DeleteAll() { ints.Clear(); }
	}

	/// <summary>The host's part of the engine: the scene's objects and the frame step.</summary>
	public static class Engine
	{
		public const float fixedDeltaTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static double time;
		static double fixedTime;

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>Empties the scene and restarts the clocks, for a new scene.</summary>
		public static void Reset()
		{
			objects.Clear();
			time = fixedTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
		}

		/// <summary>One frame of dt seconds: Start where due, FixedUpdate and invokes on scaled time, Update always.</summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			foreach (Behaviour b in Live()) if (!b.started) { b.started = true; b.Call("Start"); }
			for (fixedTime += Time.deltaTime; fixedTime >= fixedDeltaTime; fixedTime -= fixedDeltaTime)
				foreach (Behaviour b in Live()) if (b.started && b.live) b.Call("FixedUpdate");
			foreach (Behaviour b in Live()) if (b.started && b.live) b.Call("Update");
			if (Time.timeScale == 0) return;
			time += Time.deltaTime;
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) m.RunInvokes();
		}

		static List<Behaviour> Live()
		{
			List<Behaviour> found = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components) if (c is Behaviour b && b.live) found.Add(b);
			return found;
		}
	}
}
