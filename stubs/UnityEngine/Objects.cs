// Stand-in for the Unity 4 engine's object model: objects, game objects, components, behaviours,
// transforms, Invoke and coroutines. Written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : mName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else mName = value; }
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) EngineHost.destroyQueue.Add(obj);
		}

		/// <summary>Builds a live copy of a view that Resources.Load returned.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject template = original as GameObject;
			if (template == null || template.view == null) throw new ArgumentException("Instantiate takes a loaded view");
			return ViewLoader.Build(template.view.Value);
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This stub gives only the name; Unity's Object.ToString also appends the type in
		/// parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		/// <summary>Set on a view that Resources.Load returned: a template, never live.</summary>
		internal System.Text.Json.JsonElement? view;
		/// <summary>
		/// This stub takes any string as a tag; Unity throws when a tag is set that the project
		/// does not define.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			if (live) EngineHost.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			if (!value && activeInHierarchy) EngineHost.Deactivate(this);
			activeFlag = value;
			if (value) EngineHost.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			EngineHost.Wake(this);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		public void SendMessage(string methodName) { Send(methodName, null, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		void Send(string methodName, object value, bool hasArg, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				received |= EngineHost.Call(mb, methodName, value, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>An active object by name, or by path when the name has a '/'.</summary>
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			return EngineHost.AllActive().FirstOrDefault(g => name.Contains("/") ? EngineHost.PathOf(g) == path : g.name == name);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Animation animation { get { return go.animation; } }
		public Camera camera { get { return go.camera; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Collider2D collider2D { get { return go.collider2D; } }

		// Lifecycle state kept by the loop.
		internal bool awoken, started, enableNotified;
		/// <summary>Engine components react to waking (an animation plays its clip, particles start).</summary>
		internal virtual void OnWake() { }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (awoken && go.activeInHierarchy) EngineHost.SetEnabledState(this, value);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;

		/// <summary>Runs until the next yield; a nested enumerator runs inside it.</summary>
		internal void Step()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex); done = true; return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { stack.Push(nested); continue; }
				WaitForSeconds w = y as WaitForSeconds;
				resumeAt = w != null ? Time.time + w.seconds : 0;
				resumeFrame = EngineHost.frame + 1;
				return;
			}
			done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.invokes.Any(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, root = routine };
			c.stack.Push(routine);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Stops the coroutine that was started with this very enumerator.</summary>
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.root == routine); }
		/// <summary>Stops the coroutines started by name; this stand-in starts none by name.</summary>
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { Stop(c => true); }

		void Stop(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in EngineHost.coroutines.Where(c => c.owner == this && which(c))) c.done = true;
		}
	}

	/// <summary>Position, rotation and scale, local to the parent; world = parent's world ∘ local.</summary>
	public sealed class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (mParent != null) mParent.children.Remove(this);
				else EngineHost.roots.Remove(go);
				mParent = value;
				if (value != null) value.children.Add(this);
				else if (!go.destroyed) EngineHost.roots.Add(go);
				position = pos;
				rotation = rot;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return mParent == null ? local : mParent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((mParent == null ? p : mParent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		/// <summary>Moves along the object's own axes, in world units.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
	}
}
