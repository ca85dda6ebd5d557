// Stand-in for the Unity 4 engine's built-in components and assets: camera, audio, textures, text
// assets, animations with clip events, 2D trigger boxes, colliders and particle systems. Nothing is
// drawn or heard; the state and the timing are what the scripts rely on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object { public string text; }

	/// <summary>An orthographic camera: world ↔ screen pixels through its position, size and rect.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				List<Camera> all = EngineHost.AllActive().Select(g => g.camera).Where(c => c != null && c.enabled).ToList();
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = p - transform.position;
			return new Vector3((rect.x + (v.x / HalfWidth + 1) / 2 * rect.width) * Screen.width,
				(rect.y + (v.y / orthographicSize + 1) / 2 * rect.height) * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float vx = (s.x / Screen.width - rect.x) / rect.width * 2 - 1;
			float vy = (s.y / Screen.height - rect.y) / rect.height * 2 - 1;
			return transform.position + new Vector3(vx * HalfWidth, vy * orthographicSize, s.z);
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	/// <summary>Plays named clips in game time; events go to this object as messages.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public WrapMode wrapMode;
		public bool playAutomatically = true;

		AnimationClip playing;
		float time;

		public bool isPlaying { get { return playing != null; } }

		public bool Play() { return Play(clip); }
		public bool Play(string name) { return Play(clips.FirstOrDefault(c => c.name == name)); }

		bool Play(AnimationClip c)
		{
			playing = c;
			time = 0;
			if (c != null) Fire(-1, 0);
			return c != null;
		}

		public void Stop() { playing = null; time = 0; }

		internal override void OnWake() { if (playAutomatically) Play(); }

		internal void Step(float dt)
		{
			if (playing == null) return;
			AnimationClip c = playing;
			float from = time;
			time += dt;
			WrapMode mode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
			bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
			while (playing == c && time >= c.length && loops && c.length > 0)
			{
				Fire(from, c.length);
				time -= c.length;
				from = -1;
			}
			if (playing != c) return;
			Fire(from, System.Math.Min(time, c.length));
			if (playing == c && time >= c.length && mode != WrapMode.ClampForever && !loops) playing = null;
		}

		void Fire(float after, float upTo)
		{
			AnimationClip c = playing;
			foreach (AnimationEvent e in c.events.Where(e => e.time > after && e.time <= upTo).ToList())
				if (playing == c && !destroyed) gameObject.SendMessage(e.functionName);
		}
	}

	/// <summary>A box of `size` in local units around the object; overlaps send OnTriggerEnter2D.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);

		internal void WorldBox(out Vector2 min, out Vector2 max)
		{
			min = new Vector2(float.MaxValue, float.MaxValue);
			max = new Vector2(float.MinValue, float.MinValue);
			foreach (int sx in new[] { -1, 1 })
				foreach (int sy in new[] { -1, 1 })
				{
					Vector3 p = transform.TransformPoint(new Vector3(sx * size.x / 2, sy * size.y / 2, 0));
					min = new Vector2(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y));
					max = new Vector2(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y));
				}
		}
	}

	/// <summary>NGUI's input goes to objects through their box; a disabled one takes no input.</summary>
	public class BoxCollider : Behaviour { }

	/// <summary>Plays for `duration` seconds of game time after it wakes or Play.</summary>
	public class ParticleSystem : Behaviour
	{
		public float duration = 0.5f;
		float startedAt = float.NegativeInfinity;

		public bool isPlaying { get { return Time.time - startedAt < duration; } }

		public void Play(bool withChildren)
		{
			startedAt = Time.time;
			if (!withChildren) return;
			foreach (Transform child in transform.children)
				if (child.gameObject.particleSystem != null) child.gameObject.particleSystem.Play(true);
		}

		internal override void OnWake() { startedAt = Time.time; }
	}
}
