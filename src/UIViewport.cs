using UnityEngine;

/// <summary>
/// Attaching this script to a camera will link it to the specified target.
/// This allows you to achieve effects where everything is rendered as it normally would, but the UI is unmoving, for example.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so br.y is the bottom edge. For example, tl=(100,500) and
			// br=(300,200) on a 1000x1000 screen give the viewport rect (0.1, 0.2, 0.2, 0.3).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// The orthographic size follows the rect's share of screen height, so fullSize 1 and
			// height 0.3 give 0.3.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
