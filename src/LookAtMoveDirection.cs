using UnityEngine;

public class LookAtMoveDirection : MonoBehaviour {

    Vector3 lastPos;

    void LateUpdate()
    {
        // Only turns when it moved, so a still object keeps its last facing.
        if (lastPos != Vector3.zero && transform.position != lastPos)
        {
            transform.rotation = Quaternion.LookRotation(transform.position - lastPos);
        }
        lastPos = transform.position;

    }
}
