// Stand-in for the Unity 4 engine's player loop. The host (player/ or a test) runs one frame at a
// time; each frame: Start for new behaviours, FixedUpdate every 0.02 s of game time with the 2D
// trigger step, Update, due invokes and coroutines, animations, LateUpdate, visibility, then the
// frame's destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time, rate;
		}

		const float FixedStep = 0.02f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<GameObject, bool> visible = new Dictionary<GameObject, bool>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame;
		static double now, fixedNow;

		/// <summary>Set by Application.Quit: the host ends.</summary>
		public static bool quitRequested;

		/// <summary>Holds a key down for the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.held.Add(key); }

		/// <summary>Runs one frame of `seconds` of game time.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			now += seconds;
			Time.deltaTime = FixedStep;
			// Unlike Unity, which caps one frame's time at Time.maximumDeltaTime, this stub runs
			// every fixed step that fits into `seconds` and sets deltaTime to the full value. One
			// long Frame call therefore runs many FixedUpdates in a row.
			while (fixedNow + FixedStep <= now + 1e-6)
			{
				fixedNow += FixedStep;
				Time.time = (float)fixedNow;
				RunStarts();
				Each("FixedUpdate");
				PhysicsStep();
			}
			Time.time = (float)now;
			Time.deltaTime = seconds;
			RunStarts();
			Each("Update");
			RunInvokes();
			RunCoroutines();
			foreach (Animation a in Live<Animation>()) a.Step(seconds);
			Each("LateUpdate");
			CheckVisibility();
			FlushDestroys();
			Input.held.Clear();
		}

		/// <summary>Destroys every object, forgets all timers and sets the game clock back to zero: a fresh scene for the next run.</summary>
		public static void Reset()
		{
			destroyQueue.AddRange(roots);
			FlushDestroys();
			frame = 0;
			now = fixedNow = 0;
			Time.time = 0;
			invokes.Clear();
			coroutines.Clear();
			touching.Clear();
			visible.Clear();
			quitRequested = false;
			Input.held.Clear();
		}

		/// <summary>OnApplicationPause(paused) to every behaviour, as when the app goes to the background.</summary>
		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused, true); }

		internal static void Broadcast(string method, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) Call(mb, method, arg, hasArg);
		}

		/// <summary>Every active object, scene roots in creation order, depth first.</summary>
		public static IEnumerable<GameObject> AllActive()
		{
			return roots.ToList().SelectMany(r => Tree(r, true));
		}

		internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.activeSelf) yield break;
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
		}

		public static string PathOf(GameObject go)
		{
			Transform p = go.transform.parent;
			return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
		}

		static List<T> Live<T>() where T : Behaviour
		{
			return AllActive().SelectMany(g => g.components.OfType<T>()).Where(b => b.enabled && b.awoken).ToList();
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(b => !b.started))
				if (Runs(mb)) { mb.started = true; Call(mb, "Start", null, false); }
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (Runs(mb) && mb.started) Call(mb, method, null, false);
		}

		/// <summary>Calls a method by name (private ones too); false when the type has none.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : null });
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogError(ex.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Awake and OnEnable for what just became active under `go`.</summary>
		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy || go.destroyed) return;
			foreach (Component c in go.components.ToList())
			{
				if (!c.awoken)
				{
					c.awoken = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) Call(mb, "Awake", null, false);
					c.OnWake();
				}
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && !b.enableNotified && go.activeInHierarchy) SetEnabledState(b, true);
			}
			foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
		}

		/// <summary>OnDisable for what stops being active under `go`; its coroutines end.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in Tree(go, true).ToList())
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				{
					if (b.enableNotified) SetEnabledState(b, false);
					foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.done = true;
				}
		}

		internal static void SetEnabledState(Behaviour b, bool on)
		{
			b.enableNotified = on;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null) Call(mb, on ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
		{
			if (Find(mb.GetType(), method) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = mb, method = method, time = Time.time + delay, rate = rate });
		}

		static void RunInvokes()
		{
			while (true)
			{
				InvokeEntry due = invokes.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).FirstOrDefault();
				if (due == null) return;
				if (due.owner.destroyed) { invokes.Remove(due); continue; }
				if (due.rate > 0) due.time += due.rate;
				else invokes.Remove(due);
				Call(due.owner, due.method, null, false);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.owner.destroyed) continue;
				if (frame < c.resumeFrame || Time.time + 1e-5f < c.resumeAt) continue;
				c.Step();
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		/// <summary>Two boxes that begin to overlap send OnTriggerEnter2D(other) to both objects.</summary>
		static void PhysicsStep()
		{
			// Unlike Unity, which needs a Rigidbody2D and a trigger collider, this stub gives
			// OnTriggerEnter2D to any two live colliders whose world boxes overlap. It never sends
			// OnTriggerStay2D or OnTriggerExit2D.
			List<Collider2D> boxes = Live<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var mins = boxes.Select(b => { Vector2 lo, hi; b.WorldBox(out lo, out hi); return (b, lo, hi); }).ToList();
			for (int i = 0; i < mins.Count; i++)
				for (int j = i + 1; j < mins.Count; j++)
				{
					var a = mins[i]; var b = mins[j];
					if (a.lo.x > b.hi.x || b.lo.x > a.hi.x || a.lo.y > b.hi.y || b.lo.y > a.hi.y) continue;
					now.Add((a.b, b.b));
					if (touching.Contains((a.b, b.b))) continue;
					SendTrigger(a.b, b.b);
					SendTrigger(b.b, a.b);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void SendTrigger(Collider2D to, Collider2D other)
		{
			if (to.destroyed || other.destroyed || !to.go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in to.go.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter2D", other, true);
		}

		/// <summary>OnBecameVisible / OnBecameInvisible when an object crosses the main camera's view.</summary>
		static void CheckVisibility()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			foreach (GameObject g in AllActive().ToList())
			{
				List<MonoBehaviour> listeners = g.components.OfType<MonoBehaviour>()
					.Where(mb => Find(mb.GetType(), "OnBecameInvisible") != null || Find(mb.GetType(), "OnBecameVisible") != null).ToList();
				if (listeners.Count == 0) continue;
				// Unity judges visibility by Renderer bounds against any camera. This stub tests
				// only the object's position point against the main camera's screen.
				Vector3 s = cam.WorldToScreenPoint(g.transform.position);
				bool inView = s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
				bool was, known = visible.TryGetValue(g, out was);
				if (known && was == inView) continue;
				visible[g] = inView;
				if (!known && !inView) continue;
				foreach (MonoBehaviour mb in listeners) Call(mb, inView ? "OnBecameVisible" : "OnBecameInvisible", null, false);
			}
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				GameObject g = o as GameObject;
				if (g == null) { DestroyComponent((Component)o); continue; }
				if (g.activeInHierarchy) Deactivate(g);
				List<GameObject> all = Tree(g, false).ToList();
				foreach (GameObject x in all)
					foreach (MonoBehaviour mb in x.components.OfType<MonoBehaviour>().Where(mb => mb.awoken).ToList()) Call(mb, "OnDestroy", null, false);
				g.transform.parent = null;
				roots.Remove(g);
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
					visible.Remove(x);
				}
				Forget();
			}
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.enableNotified) SetEnabledState(b, false);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) Call(mb, "OnDestroy", null, false);
			c.go.components.Remove(c);
			c.destroyed = true;
			Forget();
		}

		static void Forget()
		{
			invokes.RemoveAll(i => i.owner.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
			touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}
	}
}
