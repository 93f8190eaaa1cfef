using UnityEngine;

/// <summary>
/// Make camera's fov adjust with width and height to make
/// horizontal fov fixed.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof (Camera))]
public class UICameraFixedHorizontalFov : MonoBehaviour
{
    /// <summary>
    /// Horizontal field of view in degrees.
    /// </summary>
    public float horizontalFov;
    private Camera mCam;

    /// <summary>
    /// Initialize things.
    /// </summary>
    protected void Start()
    {
        // With RequireComponent the camera is normally present. The check still keeps Update from
        // running without one.
        mCam = GetComponent<Camera>();
        if(mCam == null)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Update the camera's fov.
    /// </summary>
    protected void Update()
    {
        // Vertical fov = 2·atan(tan(h/2) / aspect). For h = 90 and aspect 16/9: atan(0.5625) × 2 ≈
        // 58.7 degrees.
        mCam.fieldOfView = Mathf.Atan(Mathf.Tan(horizontalFov * Mathf.PI/ 360) / mCam.aspect) * 360 / Mathf.PI;
    }
}
