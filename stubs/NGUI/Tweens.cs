// Stand-in for the NGUI UI kit's tweens and ActiveAnimation, written from what the scripts call:
// values move in game time, and a finished Once tween or animation sends callWhenFinished to
// eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public float duration = 1;
	public float delay;
	public Style style;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float elapsed;

	/// <summary>Restarts the tween of type T on go (adding it when missing) from its start.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.delay = 0;
		tween.style = Style.Once;
		tween.elapsed = 0;
		tween.eventReceiver = null;
		tween.callWhenFinished = null;
		tween.enabled = true;
		return tween;
	}

	/// <summary>
	/// This stub advances by Time.deltaTime, so the time scale applies; NGUI's tweens by default
	/// ignore the time scale and run in real time.
	/// </summary>
	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float f = duration > 0 ? (elapsed - delay) / duration : 1;
		if (style == Style.Loop) { Sample(f % 1); return; }
		if (style == Style.PingPong) { Sample(f % 2 <= 1 ? f % 2 : 2 - f % 2); return; }
		Sample(Mathf.Clamp01(f));
		if (f < 1) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = go.transform.localScale;
		t.to = scale;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

/// <summary>Fades the object's widget or panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			return w != null ? w.alpha : p != null ? p.alpha : 1;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			UIPanel p = GetComponent<UIPanel>();
			if (w != null) w.alpha = value;
			if (p != null) p.alpha = value;
		}
	}

	protected override void Sample(float f) { value = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		t.from = t.value;
		t.to = alpha;
		return t;
	}
}

/// <summary>Plays a clip and, when it ends, sends callWhenFinished to eventReceiver.</summary>
public class ActiveAnimation : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;
	Animation mAnim;
	bool running;

	/// <summary>
	/// playDirection is ignored in this stub, and the clip always plays forward; NGUI's
	/// ActiveAnimation uses it to play the clip forward, in reverse or toggled.
	/// </summary>
	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.eventReceiver = null;
		aa.callWhenFinished = null;
		aa.running = string.IsNullOrEmpty(clipName) ? anim.Play() : anim.Play(clipName);
		return aa;
	}

	public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		return Play(anim, null, playDirection);
	}

	void Update()
	{
		if (!running || mAnim.isPlaying) return;
		running = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
	}
}
