// Stand-in for the NGUI UI kit's widgets and controls, compiled with the game's scripts as Unity
// compiles plug-in scripts. Written from what the scripts call; nothing is drawn: the state is
// what the text screen (UICamera.Describe) prints.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	/// <summary>Sizes the widget to its sprite's pixels; nothing is drawn here.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget { public string text = ""; }

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget { public Texture mainTexture; }

public class UIPanel : MonoBehaviour { public float alpha = 1; }

public class UIAtlas : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1;
	/// <summary>Kept within 0..1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

/// <summary>A method to call by name on a target object (any of its behaviours that has it).</summary>
public class EventDelegate
{
	public GameObject target;
	public string method;

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in new List<EventDelegate>(list))
			if (d.target != null) d.target.SendMessage(d.method);
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>A disabled button takes no input (UICamera skips it).</summary>
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> all = new List<UIToggle>();

	/// <summary>Turning one on turns off the others of the same non-zero group.</summary>
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (value && group != 0)
				foreach (UIToggle other in new List<UIToggle>(all))
					if (other != this && other != null && other.group == group) other.value = false;
			EventDelegate.Execute(onChange);
		}
	}

	void Awake()
	{
		all.Add(this);
		mValue = startsActive;
	}

	void OnDestroy() { all.Remove(this); }

	void OnClick() { value = true; }
}

public class UIScrollView : MonoBehaviour
{
	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}

/// <summary>Lays the active children out in a row, cellWidth apart, about the pivot.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public UIWidget.Pivot pivot = UIWidget.Pivot.Left;

	public void Reposition()
	{
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) items.Add(transform.GetChild(i));
		float width = (items.Count - 1) * cellWidth;
		float start = pivot == UIWidget.Pivot.Left ? 0 : pivot == UIWidget.Pivot.Right ? -width : -width / 2;
		for (int i = 0; i < items.Count; i++) items[i].localPosition = new Vector3(start + i * cellWidth, 0, 0);
	}
}

public static class NGUITools
{
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		GameObject child = new GameObject("Sprite");
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}
}
