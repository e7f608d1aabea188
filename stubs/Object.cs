// Stand-in for Unity's object model: Object (Instantiate, Destroy), GameObject, Component, MonoBehaviour, Transform, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		public virtual string name { get; set; }
		static bool Null(Object o) => (object)o == null || o.dead;
		public static bool operator ==(Object a, Object b) => Null(a) ? Null(b) : !Null(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Null(o);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position, rotation);
		public static void Destroy(Object obj, float t = 0) => UnityHost.pending.Add((obj, Time.t + t));
		public static void DontDestroyOnLoad(Object target)
		{
			// Walks up to the root and marks the whole tree as kept, whereas Unity's
			// DontDestroyOnLoad only works on a root GameObject or a component on one and warns
			// otherwise.
			var t = Go(target).transform;
			while (t.p != null) t = t.p;
			t.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object =>
			UnityHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();

		internal static GameObject Go(Object o) => o as GameObject ?? ((Component)o).gameObject;

		static T Clone<T>(T original, Transform parent, Vector3? pos, Quaternion rot) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			var g = Dup(Go(original), parent, map);
			foreach (var kv in map)
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			g.name += "(Clone)";
			if (pos != null) { g.transform.position = pos.Value; g.transform.rotation = rot; }
			UnityHost.Refresh(g);
			return (T)map[original];
		}

		static GameObject Dup(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
			map[s] = g;
			map[s.transform] = g.transform;
			if (parent != null) { g.transform.p = parent; parent.kids.Add(g.transform); }
			foreach (var c in s.comps)
				if (!(c is Transform)) map[c] = g.Raw(c.GetType());
			foreach (var k in s.transform.kids) Dup(k.gameObject, g.transform, map);
			return g;
		}

		// Unity's serialization: public or [SerializeField] fields of serializable types; lists, arrays and
		// [Serializable] classes deep, references into the cloned hierarchy remapped.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Ser(f.FieldType))
						f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static bool Ser(Type t) => t.IsArray ? Ser(t.GetElementType())
			: t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0])
			: t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				// A null list, array, string or [Serializable] class field stays null in the
				// clone, whereas Unity's serialization gives the clone an empty or default
				// instance, and only UnityEngine.Object references can stay null.
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Array a:
					var r = (Array)a.Clone();
					for (int i = 0; i < r.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
					return r;
				case IList l:
					var n = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) n.Add(Copy(x, map));
					return n;
			}
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			var c = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map);
			return c;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			UnityHost.objects.Add(this);
		}
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			UnityHost.Refresh(this);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (var r in type.GetCustomAttributes<RequireComponentAttribute>())
				if (!comps.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			var c = Raw(type);
			if (c is MonoBehaviour m) UnityHost.Sync(m);
			return c;
		}
		internal Component Raw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>()
		{
			// Checks every ancestor whether it is active or not, unlike Unity's
			// GetComponentInParent without includeInactive, which skips inactive objects.
			for (var t = transform; t != null; t = t.p)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().ToArray();
		IEnumerable<Component> Tree(bool inactive) => (inactive || activeInHierarchy ? comps.ToArray() : new Component[0])
			.Concat(transform.kids.ToArray().SelectMany(k => k.gameObject.Tree(inactive)));
		public bool CompareTag(string tag) => this.tag == tag;
		/// <summary>
		/// When no behaviour has a method of that name, nothing happens here, whereas Unity's
		/// default RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var m in comps.OfType<MonoBehaviour>().ToArray())
			{
				var mi = UnityHost.Msg(m.GetType(), methodName);
				if (mi != null) UnityHost.Invoke(mi, m, mi.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool en = true;
		public bool enabled
		{
			get => en;
			set { en = value; if (this is MonoBehaviour m && gameObject != null) UnityHost.Sync(m); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started;
		internal List<Coroutine> routines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var c = new Coroutine { e = routine };
			routines.Add(c);
			UnityHost.Advance(this, c);
			return c;
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			routines.Remove(routine);
		}
	}

	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		/// <summary>
		/// Transform has no scale here, so world position comes only from the parent's position and
		/// rotation, whereas Unity also applies the parent's scale.
		/// </summary>
		public Vector3 position
		{
			get => p == null ? localPosition : p.position + p.rotation * localPosition;
			set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
		}
		public Quaternion rotation
		{
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public Transform parent { get => p; set => SetParent(value); }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var (pos, rot) = (position, rotation);
			p?.kids.Remove(this);
			p = parent;
			parent?.kids.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			UnityHost.Refresh(gameObject);
		}
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float s;
		public WaitForSeconds(float seconds) { s = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal double at;
		internal int frame;
		internal bool done;
	}
}
