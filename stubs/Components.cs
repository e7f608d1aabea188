// Stand-in for Unity's engine services and built-in components: Time, physics/animation/audio parts, prefs, resources, scenes, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double t, rt;
		public static float time => (float)t;
		public static float realtimeSinceStartup => (float)rt;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Nothing reads useGravity: UnityHost.Step moves a body only by its velocity, with no
		/// gravity, drag or collisions, unlike Unity's physics, which applies gravity to a body
		/// whose useGravity is true.
		/// </summary>
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component { public bool isTrigger; }

	public class Renderer : Component { public Bounds bounds; }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		[NonSerialized] public List<string> triggers = new List<string>();
		public void SetBool(string name, bool value) => values[name] = value;
		public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) => values[name] = value;
		public int GetInteger(string name) => values.TryGetValue(name, out var v) && v is int i ? i : 0;
		/// <summary>
		/// Triggers pile up in this list and are never consumed or reset, unlike Unity, where a
		/// transition that uses a trigger clears it.
		/// </summary>
		public void SetTrigger(string name) => triggers.Add(name);
		public bool GetTrigger(string name) => triggers.Contains(name);
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class ScriptableObject : Object { }

	/// <summary>
	/// A writable field fixed at 1080 here, whereas Unity's Screen.height is a read-only property
	/// that reports the actual screen.
	/// </summary>
	public static class Screen { public static int height = 1080; }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory only and are lost when the process ends, whereas Unity stores
		/// PlayerPrefs on disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> d = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => d.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => d[key] = value;
		public static void SetString(string key, string value) => d[key] = value;
		public static void DeleteAll() => d.Clear();
	}

	public static class Resources
	{
		// Reads <program dir>/Resources/<path>.json into a new T; null when missing.
		public static T Load<T>(string path) where T : Object
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			var o = JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
			o.name ??= Path.GetFileName(path);
			return o;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) => layerName switch
		{
			"Default" => 0, "TransparentFX" => 1, "Ignore Raycast" => 2, "Water" => 4, "UI" => 5, "TriggerCollider" => 8, _ => -1
		};
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeFieldAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspectorAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute { public Type type; public RequireComponentAttribute(Type type) { this.type = type; } }
	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		internal static string scene = "";
		public static Scene GetActiveScene() => new Scene { name = scene };
		// Immediately destroys every root not kept by DontDestroyOnLoad and makes sceneName the active scene.
		public static void LoadScene(string sceneName)
		{
			UnityHost.Unload();
			scene = sceneName;
		}
	}
}
