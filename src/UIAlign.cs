using UnityEngine;

/// <summary>
/// This script will align the attached object to the specified target on either X, Y, or Z axis.
/// </summary>

[ExecuteInEditMode]
public class UIAlign : MonoBehaviour
{
	/// <summary>
	/// Object to align this object to, if any.
	/// </summary>

	public Transform xAlignTo;
	public Transform yAlignTo;
	public Transform zAlignTo;

	/// <summary>
	/// Set alignment after LateUpdate().
	/// </summary>

	public void LateUpdate ()
	{
		Vector3 pos = transform.position;
		// World positions are used. A null target leaves that axis as it was.
		transform.position = new Vector3(
			(xAlignTo == null) ? pos.x : xAlignTo.position.x,
			(yAlignTo == null) ? pos.y : yAlignTo.position.y,
			(zAlignTo == null) ? pos.z : zAlignTo.position.z);
	}
}
