/*
 * Each LateUpdate, fits this camera's viewport to the screen area between two marker transforms as
 * seen by another camera, found once at Start from a layer mask, and can hold a fixed horizontal
 * field of view. If the source camera or either marker is missing, nothing changes.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera Ex")]
[ExecuteInEditMode]
public class UIViewportEx : MonoBehaviour
{
    public LayerMask sourceCameraLayer;

    private Camera mCam;
    private Camera sourceCamera;

	// Use this for initialization
	void Start () 
    {
        mCam = camera;
        sourceCamera = NGUIToolsEx.FindCameraForLayerMask((int)sourceCameraLayer);
	}

    public Transform topLeft;
    public Transform bottomRight;
    public bool UseHoriztonalFov;
    public float HorizontalFovDegree = 70.0f;

	// Update is called once per frame
	void LateUpdate () 
    {
        if (sourceCamera != null && topLeft != null && bottomRight != null)
        {
            // screen position
            Vector3 topLeftScreenPosition = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightScreenPosition = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // rect
            Rect nrect = new Rect(
                topLeftScreenPosition.x / Screen.width,
                bottomRightScreenPosition.y / Screen.height,
                (bottomRightScreenPosition.x - topLeftScreenPosition.x) / Screen.width,
                (topLeftScreenPosition.y - bottomRightScreenPosition.y) / Screen.height);

            // Screen y grows upward, so the rect starts at bottomRight's y: on a 1000 by 500
            // screen, topLeft at (100, 400) and bottomRight at (300, 100) give x 0.1, y 0.2, width
            // 0.2, height 0.6, which is then clipped to the source camera's rect.
            Rect srect = sourceCamera.rect;
            
            nrect.xMin = Mathf.Max(nrect.xMin, srect.xMin);
            nrect.yMin = Mathf.Max(nrect.yMin, srect.yMin);
            nrect.xMax = Mathf.Min(nrect.xMax, srect.xMax);
            nrect.yMax = Mathf.Min(nrect.yMax, srect.yMax);
            

            if (nrect != mCam.rect)
            {
                mCam.rect = nrect;
            }

            if (UseHoriztonalFov)
            {
                float fov = NGUIToolsEx.FovHorizontalToVertical(HorizontalFovDegree, mCam.aspect);
                if (fov != mCam.fieldOfView)
                {
                    mCam.fieldOfView = fov;
                }
            }
        }


	}
}
