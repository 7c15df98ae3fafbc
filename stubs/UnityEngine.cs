// Stand-in for the Unity engine: the members that the scripts call, with the behaviour they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public static T[] FindObjectsOfType<T>() => SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Copies each component field by field, sharing arrays and referenced objects with the
			// original, unlike Unity, which also clones the original's children and remaps
			// references to them.
			foreach (var c in original.components.Skip(1))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.Enable(true);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;
		public GameObject gameObject => this;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); SceneManager.objects.Add(this); }
		public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeSelf && !SceneManager.loading) (c as MonoBehaviour)?.Enable(true);
			return c;
		}
		public void SetActive(bool value)
		{
			// This stub has no hierarchy, so only this object changes, unlike Unity's SetActive,
			// which also affects children.
			if (activeSelf != value && !SceneManager.loading) Enable(value);
			activeSelf = value;
		}
		internal void Enable(bool value) { foreach (var b in GetComponents<MonoBehaviour>()) b.Enable(value); }
		public void SendMessage(string methodName, SendMessageOptions options) { foreach (var c in components.ToArray()) c.Call(methodName); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		internal object Call(string method, params object[] args) => GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length)?.Invoke(this, args);
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		bool awoken;
		internal void Enable(bool value)
		{
			if (value && !awoken) { awoken = true; routines = new List<Routine>(); Call("Awake"); }
			if (enabled && awoken) Call(value ? "OnEnable" : "OnDisable");
		}
		internal class Routine { public string name; public IEnumerator steps; public float wait; }
		internal List<Routine> routines;
		internal bool started;
		public void StartCoroutine(string methodName, object value = null)
		{
			var r = new Routine { name = methodName, steps = (IEnumerator)(value == null ? Call(methodName) : Call(methodName, value)) };
			routines.Add(r);
			Step(r);
		}
		public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);
		public void StopAllCoroutines() => routines.Clear();
		void Step(Routine r)
		{
			if (!r.steps.MoveNext()) routines.Remove(r);
			else r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0f;
		}
		internal void RunCoroutines()
		{
			foreach (var r in routines.ToArray())
				if (routines.Contains(r) && (r.wait -= Time.deltaTime) <= 0f) Step(r);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 forward => rotation * Vector3.forward;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3();
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public enum ForceMode { Acceleration }
	public enum SendMessageOptions { DontRequireReceiver }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		// One physics step of 1/50 second.
		public void AddRelativeForce(Vector3 force, ForceMode mode) { velocity += transform.rotation * force * .02f; }
	}

	public static class Time { public static float timeScale = 1f, deltaTime, unscaledDeltaTime; }
	public static class AudioListener { public static float volume = 1f; public static bool pause; }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory for the run, where Unity's PlayerPrefs are stored on the device.
		/// </summary>
		public static SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => saved.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static bool HasKey(string key) => saved.ContainsKey(key);
	}

	public class Flare : Object { }
	public class Sprite : Object { }
	public class Light : MonoBehaviour { public Flare flare; }
	public class Camera : MonoBehaviour { }
	public class FlareLayer : MonoBehaviour { }
	public class Animator : MonoBehaviour
	{
		public SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
	}
}

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour { public float value; }
	public class Text : MonoBehaviour { public string text = ""; }
	public class Image : MonoBehaviour { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; public int buildIndex; }

	public static class SceneManager
	{
		// The build settings: each build index's scene name and what builds its objects.
		public static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		static Scene active;
		public static Scene GetActiveScene() => active;
		/// <summary>
		/// Replaces the scene at once, within this call, where Unity's LoadScene finishes in the
		/// next frame; the builder runs with loading set, so no Awake or OnEnable runs until every
		/// object exists.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			foreach (var o in objects)
			{
				o.SetActive(false);
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			active = new Scene { name = scenes[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
			loading = true;
			scenes[sceneBuildIndex].build();
			loading = false;
			foreach (var o in objects.ToArray()) if (o.activeSelf) o.Enable(true);
		}
		// One frame: new components' Start, physics, Update, coroutines, LateUpdate.
		public static void Frame(float step)
		{
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Each(b => !b.started, b => { b.started = true; b.Call("Start"); });
			// Moves each rigidbody only by its velocity times the scaled step; gravity, collisions
			// and angularVelocity have no effect, unlike Unity's physics.
			foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.transform.position += r.velocity * Time.deltaTime;
			Each(b => b.started, b => b.Call("Update"));
			Each(b => b.started, b => b.RunCoroutines());
			Each(b => b.started, b => b.Call("LateUpdate"));
		}
		static void Each(Func<MonoBehaviour, bool> which, Action<MonoBehaviour> action)
		{
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.enabled && b.gameObject.activeSelf && !b.destroyed && which(b)) action(b);
		}
	}
}
