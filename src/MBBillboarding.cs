/*
 * Each frame turns the object about one of its own axes so that its forward points as near as
 * possible toward the camera tagged MainCamera. The camera is looked up by tag until one is found,
 * and the frame is skipped while there is none.
 */
using UnityEngine;

class MBBillboarding : MonoBehaviour
{
    private GameObject cachedCamera;
    public Axis axis;

    void Update()
    {
        if (null == cachedCamera)
        { 				// Disable billboarding if we don't have a camera.
            cachedCamera = GameObject.FindGameObjectWithTag("MainCamera");
            if (null == cachedCamera)
                return;
        }

        /** Do the billboarding. */
        Vector3 line = (cachedCamera.transform.position - transform.position).normalized;

        float dotForward = Vector3.Dot(line, transform.forward);

        if (axis == Axis.Z)
        {
            float dotUp = Vector3.Dot(line, transform.up);
			// Keeping only the up and forward parts of the line makes FromToRotation turn forward
			// within that plane, so the object turns only about its right axis.
			line = (transform.up * dotUp + transform.forward * dotForward).normalized;
			Vector3 pos = transform.position;
			transform.position = Vector3.zero;
			transform.rotation = Quaternion.FromToRotation(transform.forward, line) * transform.rotation;
			transform.position = pos;
        }
        else // x
        {
            float dotRight = Vector3.Dot(line, transform.right);
			// Keeping only the right and forward parts of the line limits the turn to the object's
			// up axis.
			line = (transform.right * dotRight + transform.forward * dotForward).normalized;

			Vector3 pos = transform.position;
			transform.position = Vector3.zero;
			transform.rotation = Quaternion.FromToRotation(transform.forward, line) * transform.rotation;
			transform.position = pos;
        }
    }
}
