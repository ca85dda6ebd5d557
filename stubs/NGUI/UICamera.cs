// Stand-in for the NGUI UI kit's UICamera: the camera that UI input goes through. The host
// delivers the user's clicks, presses and drags to the object pointed at, and Describe prints what
// the UI shows, since nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake() { currentCamera = camera; }

	/// <summary>The newest active object whose path ends with `path`; `path#N`: the Nth of them, in the order Describe lists them.</summary>
	public static GameObject Find(string path)
	{
		int n, at = path.LastIndexOf('#');
		if (at <= 0 || !int.TryParse(path.Substring(at + 1), out n)) n = 0;
		else path = path.Substring(0, at);
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in EngineHost.AllActive())
		{
			string full = EngineHost.PathOf(go);
			if (full == path || full.EndsWith("/" + path)) found.Add(go);
		}
		return n == 0 ? found.LastOrDefault() : found.ElementAtOrDefault(n - 1);
	}

	/// <summary>A disabled button or box takes no input.</summary>
	static bool TakesInput(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		BoxCollider box = go.GetComponent<BoxCollider>();
		return go.activeInHierarchy && (button == null || button.isEnabled) && (box == null || box.enabled);
	}

	public static bool Click(GameObject go) { return Deliver(go, "OnClick", null); }
	public static bool Release(GameObject go) { return Deliver(go, "OnPress", false); }

	public static bool Press(GameObject go, Vector3 screenPosition)
	{
		if (TakesInput(go)) Input.mousePosition = screenPosition;
		return Deliver(go, "OnPress", true);
	}

	public static bool Drag(GameObject go, Vector2 delta)
	{
		if (TakesInput(go)) Input.mousePosition = Input.mousePosition + (Vector3)delta;
		return Deliver(go, "OnDrag", delta);
	}

	static bool Deliver(GameObject go, string message, object value)
	{
		if (!TakesInput(go)) return false;
		go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>Each active object that shows something, with what it shows.</summary>
	public static string Describe()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in EngineHost.AllActive())
		{
			if (go.transform.parent != null && go.transform.parent.GetComponent<ImageNum>() != null) continue;
			List<string> parts = new List<string>();
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) parts.Add("\"" + label.text + "\"");
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) parts.Add("sprite " + sprite.spriteName);
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && texture.mainTexture != null) parts.Add("texture " + texture.mainTexture.name);
			ImageNum num = go.GetComponent<ImageNum>();
			if (num != null) parts.Add("number " + num.num);
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null) parts.Add(string.Format("bar {0:0.00}", bar.value));
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null) parts.Add(toggle.value ? "[on]" : "[off]");
			UIButton button = go.GetComponent<UIButton>();
			if (button != null) parts.Add(button.isEnabled ? "[button]" : "[button disabled]");
			else if (go.GetComponent<BoxCollider>() != null) parts.Add("[input]");
			AudioSource music = go.GetComponent<AudioSource>();
			if (music != null && music.loop && music.isPlaying) parts.Add("music " + music.clip.name);
			if ((go.CompareTag("Player") || go.CompareTag("Enemy")) && currentCamera != null)
			{
				Vector3 s = currentCamera.WorldToScreenPoint(go.transform.position);
				parts.Add(string.Format("{0} at screen ({1:0}, {2:0})", go.tag, s.x, s.y));
			}
			if (parts.Count > 0) sb.AppendLine(EngineHost.PathOf(go) + "  " + string.Join(" ", parts));
		}
		return sb.ToString();
	}
}
