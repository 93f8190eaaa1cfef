using UnityEngine;

/// <summary>
/// Sub-viewport is a camera that can be overlaid on top of everything.
/// You can use it if you need an effect widget on top of another or if you need a hole in the canvas.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UISubViewport : MonoBehaviour
{
	public Camera sourceCamera;

	public Transform topLeft;
	public Transform bottomRight;

	public float fullSize = 1f;

	public Transform clipRoot;
	public Transform clipOffsetRoot;

	private Vector2 overflow;
	private Camera mCam;

	private void Start()
	{
		mCam = camera;
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// Runs in LateUpdate so it reads the marker positions after this frame's movement.
	/// </summary>
	private void LateUpdate()
	{
		// Unity adjusts screen position for us, but it flips the Y axis, giving a left-top coordinate.
		if (topLeft != null && bottomRight != null)
		{
			var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rect with a bottom-left origin. On an 800×600 screen, tl (200,400) and br
			// (600,100) give (0.25, 0.167, 0.5, 0.5).
			var rect = new Rect(tl.x/Screen.width, br.y/Screen.height, (br.x - tl.x)/Screen.width, (tl.y - br.y)/Screen.height);

			if (sourceCamera.rect.Overlaps(rect))
			{
				mCam.enabled = true;

				// Size is taken before clipping so a partly off-screen viewport keeps its zoom.
				var size = fullSize*rect.height;
				rect = RestrictRect(sourceCamera.rect, rect);
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;

				var p = mCam.WorldToScreenPoint(clipRoot.transform.position);
				// Shifts the content by the clipped amount so it stays in place when the viewport
				// is cut.
				var roundedP = mCam.ScreenToWorldPoint(p - (Vector3)overflow);
				clipOffsetRoot.transform.position = roundedP;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}

	private Rect RestrictRect(Rect container, Rect sub)
	{
		float overflowX = 0;
		float overflowY = 0;

		float x;
		if (container.xMin < sub.xMin)
		{
			x = sub.xMin;
		}
		else
		{
			x = container.xMin;
			// The viewport centre moves by half the cut. Cutting 0.2 on the left at 800 px gives
			// an 80 px offset.
			overflowX = (container.xMin - sub.xMin)*0.5f;
		}

		float right;
		if (container.xMax < sub.xMax)
		{
			right = container.xMax;
			overflowX = (container.xMax - sub.xMax)*0.5f;
		}
		else
		{
			right = sub.xMax;
		}

		float y;
		if (container.yMin < sub.yMin)
		{
			y = sub.yMin;
		}
		else
		{
			y = container.yMin;
			overflowY = (container.yMin - sub.yMin)*0.5f;
		}

		float top;
		if (container.yMax < sub.yMax)
		{
			top = container.yMax;
			overflowY = (container.yMax - sub.yMax)*0.5f;
		}
		else
		{
			top = sub.yMax;
		}

		var r = new Rect(x, y, right - x, top - y);

		overflow = new Vector2(overflowX*Screen.width, overflowY*Screen.height);

		return r;
	}
}
