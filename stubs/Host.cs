// Stand-in for Unity's player loop: UnityHost steps frames (life cycle, coroutines, destroys) and resets the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object o, double at)> pending = new List<(Object, double)>();
		internal static int frame;
		static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.t += Time.deltaTime;
			Time.rt += deltaTime;
			var all = objects.ToArray().SelectMany(g => g.comps).ToList();
			// Bodies move once per Step by velocity times the scaled delta, ahead of Start and
			// Update, whereas Unity moves them in its own physics step on the fixed timestep.
			foreach (var rb in all.OfType<Rigidbody>())
				if (rb.velocity.sqrMagnitude > 0 && rb.gameObject.activeInHierarchy)
				{
					var (v, c) = (rb.velocity * Time.deltaTime, rb.constraints);
					rb.transform.position += new Vector3(Free(c, RigidbodyConstraints.FreezePositionX, v.x),
						Free(c, RigidbodyConstraints.FreezePositionY, v.y), Free(c, RigidbodyConstraints.FreezePositionZ, v.z));
				}
			var ms = all.OfType<MonoBehaviour>().ToList();
			foreach (var m in ms)
				if (m.on && !m.started) { m.started = true; Call(m, "Start"); }
			foreach (var m in ms)
				if (m.on && m.started) Call(m, "Update");
			foreach (var m in ms)
				foreach (var c in m.routines.ToArray())
					if (!c.done && c.frame < frame && Time.t + 1e-5 >= c.at) Advance(m, c);
			foreach (var m in ms)
				if (m.on && m.started) Call(m, "LateUpdate");
			foreach (var d in pending.ToArray())
				if (d.at <= Time.t + 1e-5) { pending.Remove(d); Kill(d.o, true); }
		}

		public static void Reset()
		{
			foreach (var g in objects)
			{
				g.dead = true;
				foreach (var c in g.comps) { c.dead = true; if (c is MonoBehaviour m) Stop(m); }
			}
			objects.Clear();
			pending.Clear();
			frame = 0;
			Time.t = Time.rt = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			SceneManager.scene = "";
			Screen.height = 1080;
			Random.InitState(0);
		}

		static float Free(RigidbodyConstraints c, RigidbodyConstraints f, float v) => (c & f) != 0 ? 0 : v;

		internal static void Advance(MonoBehaviour m, Coroutine c)
		{
			if (!c.e.MoveNext()) { c.done = true; m.routines.Remove(c); return; }
			c.frame = frame;
			// Any yielded value other than WaitForSeconds, a yielded Coroutine included, resumes
			// on the next frame, whereas Unity waits for a yielded Coroutine to finish first.
			c.at = c.e.Current is WaitForSeconds w ? Time.t + w.s : 0;
		}

		static void Stop(MonoBehaviour m)
		{
			foreach (var c in m.routines) c.done = true;
			m.routines.Clear();
		}

		static List<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.kids.SelectMany(k => Tree(k.gameObject))).ToList();

		// Awake on first activation, then OnEnable/OnDisable as the behaviour's active-and-enabled state changes.
		internal static void Sync(MonoBehaviour m)
		{
			if (m.dead) return;
			bool act = m.gameObject.activeInHierarchy;
			if (act && !m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
				act = !m.dead && m.gameObject.activeInHierarchy;
			}
			if (!act) Stop(m);
			if (act && m.en && !m.on) { m.on = true; Call(m, "OnEnable"); }
			else if (!(act && m.en) && m.on) { m.on = false; Call(m, "OnDisable"); }
		}

		internal static void Refresh(GameObject g)
		{
			foreach (var m in Tree(g).SelectMany(x => x.comps).OfType<MonoBehaviour>().ToList()) Sync(m);
		}

		internal static void Kill(Object o, bool callbacks)
		{
			if (o.dead) return;
			var g = o as GameObject;
			var gs = g != null ? Tree(g) : new List<GameObject>();
			var cs = g != null ? gs.SelectMany(x => x.comps).ToList() : new List<Component> { (Component)o };
			foreach (var m in cs.OfType<MonoBehaviour>())
			{
				if (callbacks && m.on) Call(m, "OnDisable");
				m.on = false;
				Stop(m);
				if (callbacks && m.awoken) Call(m, "OnDestroy");
			}
			foreach (var c in cs) c.dead = true;
			if (g == null) { ((Component)o).gameObject.comps.Remove((Component)o); return; }
			foreach (var x in gs) { x.dead = true; objects.Remove(x); }
			g.transform.p?.kids.Remove(g.transform);
		}

		internal static void Unload()
		{
			foreach (var g in objects.Where(x => x.transform.p == null && !x.keep).ToList()) Kill(g, true);
		}

		// Unity's message lookup: the first method of that name declared walking up from the most derived type.
		internal static MethodInfo Msg(Type t, string name)
		{
			if (cache.TryGetValue((t, name), out var mi)) return mi;
			for (var x = t; x != null && mi == null; x = x.BaseType)
				mi = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(q => q.Name == name);
			return cache[(t, name)] = mi;
		}

		static void Call(MonoBehaviour m, string name)
		{
			if (Invoke(Msg(m.GetType(), name), m, null) is IEnumerator e) m.StartCoroutine(e);
		}

		internal static object Invoke(MethodInfo mi, object target, object[] args) =>
			mi?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}
