// A stand-in for the Unity engine: objects, scripts and their messages, coroutines, and the frame
// loop that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		private bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Clones a GameObject with copies of its components; fields pointing at the original or
		/// its components point at the clone's.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject clone = new GameObject { activeSelf = original.activeSelf };
			Dictionary<object, object> map = new Dictionary<object, object> { [original] = clone };
			clone.components = original.components.Select(c => (Component)(map[c] = c.Clone(clone))).ToList();
			clone.transform = (Transform)map[original.transform];
			foreach (Component c in clone.components)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is object v && map.TryGetValue(v, out object to))
							f.SetValue(c, to);
			return clone;
		}

		/// <summary>
		/// A destroyed GameObject is deactivated and taken out of the scene.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
			{
				go.SetActive(false);
				GameObject.scene.Remove(go);
			}
			o.destroyed = true;
		}

		public static void DestroyImmediate(Object o) => Destroy(o);

		public static T[] FindObjectsOfType<T>() where T : Component => GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
	}
#pragma warning restore 660, 661

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;

		public GameObject()
		{
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			// On an inactive object Awake waits for activation.
			if (activeSelf && c is MonoBehaviour b)
				b.Enable();
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				if (value)
					b.Enable();
				else
				{
					b.routines.Clear();
					Engine.Send(b, "OnDisable");
				}
			if (!value)
				Physics2D.Forget(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component Clone(GameObject to)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = to;
			if (c is MonoBehaviour b)
				b.routines = new List<MonoBehaviour.Routine>();
			return c;
		}
	}

	/// <summary>
	/// No hierarchy: localPosition is position.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Vector3 localPosition
		{
			get => position;
			set => position = value;
		}
	}

	public class MonoBehaviour : Component
	{
		internal class Routine
		{
			public IEnumerator body;
			public object wait;
			public int frame;
			public float time;
		}

		internal List<Routine> routines = new List<Routine>();
		internal bool awake, started;

		internal void Enable()
		{
			if (!awake)
			{
				awake = true;
				Engine.Send(this, "Awake");
			}
			Engine.Send(this, "OnEnable");
		}

		/// <summary>
		/// Runs to the first yield at once.
		/// </summary>
		public void StartCoroutine(IEnumerator body)
		{
			Routine r = new Routine { body = body };
			routines.Add(r);
			Step(r);
		}

		public void StopAllCoroutines() => routines.Clear();

		private void Step(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.wait = r.body.Current;
			r.frame = Engine.frame;
			r.time = Time.time + (r.wait is WaitForSeconds w ? w.seconds : 0f);
		}

		// Resumes, from a later frame, the routines waiting for the physics step or for the rest.
		internal void Resume(bool physics)
		{
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < Engine.frame && physics == r.wait is WaitForFixedUpdate && Time.time >= r.time)
					Step(r);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForFixedUpdate
	{
	}

	/// <summary>
	/// The host's side of the engine: it runs the frames.
	/// </summary>
	public static class Engine
	{
		internal static int frame;
		private static readonly RenderTexture screen = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// One frame of the fixed step: Start, FixedUpdate, physics, WaitForFixedUpdate, Update,
		/// the other coroutines, OnRenderImage.
		/// </summary>
		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			Each(b =>
			{
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			});
			Each(b => Send(b, "FixedUpdate"));
			Physics2D.Step();
			Each(b => b.Resume(true));
			Each(b => Send(b, "Update"));
			Each(b => b.Resume(false));
			Each(b => Send(b, "OnRenderImage", screen, screen));
		}

		private static void Each(Action<MonoBehaviour> message)
		{
			foreach (GameObject go in GameObject.scene.ToArray())
				Each(go, message);
		}

		// Skips scripts whose object was deactivated or destroyed earlier in the same pass.
		internal static void Each(GameObject go, Action<MonoBehaviour> message)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (go.activeSelf)
					message(b);
		}

		// Calls a message by name, as Unity does, when the script declares it.
		internal static void Send(MonoBehaviour b, string name, params object[] args)
		{
			(Type, string) key = (b.GetType(), name);
			if (!messages.TryGetValue(key, out MethodInfo m))
				messages[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, args);
		}
	}

	public static class Time
	{
		public const float deltaTime = 0.02f;
		public static float time;
	}

	public static class Input
	{
		// Set by the host.
		public static readonly bool[] mouseButtons = new bool[3];

		public static bool GetMouseButton(int button) => mouseButtons[button];
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => prefs[key] = value;
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene of each build index, built by the host.
		public static Action[] builders;

		public static void LoadScene(int sceneBuildIndex)
		{
			foreach (GameObject go in GameObject.scene.ToArray())
				Object.Destroy(go);
			builders[sceneBuildIndex]();
		}
	}
}
