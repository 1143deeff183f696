using UnityEngine;

/// <summary>
/// Attaching this script to a camera and specifying a source camera + top left and bottom right transforms
/// creates a viewport rectangle on the source camera's screen, cropping the views of both cameras.
/// This effect is commonly used in split-screen local co-op games (2 or more players on the same machine).
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	// Use this for initialization
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Rect is in normalized screen units, and its bottom edge comes from bottomRight
			// because screen y grows upward.
			var rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Scaling with the rect height keeps content the same size; fullSize 1 with a
			// half-height rect gives 0.5.
			var orthoSize = fullSize * rect.height;

			// Values are assigned only when they differ.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != orthoSize) mCam.orthographicSize = orthoSize;
		}
	}
}
