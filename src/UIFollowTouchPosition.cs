using UnityEngine;

/// <summary>
/// Keeps a tip panel beside the last touch: each Update places the object followDistanceX/Y away from
/// the touch point (in the parent's units). With Direction.All the panel goes to whichever side of the
/// touch has more room on the screen; Direction.Right always puts it on the right, above or below as
/// room allows.
/// </summary>
public class UIFollowTouchPosition : MonoBehaviour
{
    public enum Direction
    {
        All,
        Right,
    }

    public Direction allowDirections = Direction.All;
    public float followDistanceX;
    public float followDistanceY;

    public void Update()
    {
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam == null) return;

        Vector2 touch = UICamera.lastTouchPosition;
        Transform parent = transform.parent;
        Vector3 world = cam.ScreenToWorldPoint(new Vector3(touch.x, touch.y, 0f));
        Vector3 local = parent != null ? parent.InverseTransformPoint(world) : world;

        bool right = allowDirections == Direction.Right || touch.x < Screen.width * 0.5f;
        bool up = touch.y < Screen.height * 0.5f;
        local.x += right ? followDistanceX : -followDistanceX;
        local.y += up ? followDistanceY : -followDistanceY;
        local.z = transform.localPosition.z;
        transform.localPosition = local;
    }
}
