/*
 * Turns per-frame position changes into a facing rotation. Callers feed positions through
 * SetDirectionAsUpdatePos, or use SetDirectionAsStandAt to reset movement. Update compares the new
 * position with the previous frame's and turns the object gradually.
 */
using UnityEngine;
using Dravonix.Unity;

public class GUIMapAvatar : MonoBehaviour {
    private static readonly Vector2 StandDirection = new Vector2(0f, -1f);
    private Vector3 lastPos;
    private Vector3 curPos;
    private Vector3 direction;

    public void SetDirectionAsUpdatePos(Vector3 pos) {
        this.curPos = pos;
    }

    public void SetDirectionAsStandAt(Vector3 pos) {
        this.lastPos = curPos = pos;
    }

    protected void Update() {
        // Movement under 1e-4 counts as standing, so the avatar turns to the fixed stand
        // direction. That direction is (0,-1), which gives atan2 = -90° and a yaw of 180°.
        if (System.Math.Abs((this.curPos - this.lastPos).magnitude) < 1e-4) {
            direction = StandDirection;
        }
        else {
            direction = (this.curPos - this.lastPos).normalized;
        }
        this.lastPos = this.curPos;

        // Yaw is 90 - atan2(y, x) in degrees, so moving along +x gives 90°. RotateTowards limits
        // the turn to 20 degrees per frame.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0f, -Mathf.Atan2(direction.y, direction.x) / Mathf.PI * 180f + 90f, 0f), 20f);
    }
}
