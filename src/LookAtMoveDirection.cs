using UnityEngine;

public class LookAtMoveDirection : MonoBehaviour {

    Vector3 lastPos;

    void LateUpdate()
    {
        // There is no check that it moved, so a still object looks along a zero vector each frame.
        if (lastPos != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(transform.position - lastPos);
        }
        lastPos = transform.position;

    }
}
