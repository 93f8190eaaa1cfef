/*
 * On Start clones the prefab named by prefabName through ResourceMan. It parents the clone under
 * the first descendant named parentTransformName, or under this object if there is none, and
 * applies the configured local position, rotation and scale.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class LoadPrefab : MonoBehaviour 
{
	public string parentTransformName;
	
	public string prefabName;
	public Vector3 localPosition = Vector3.zero;
	public Vector3 localEulerAngles = Vector3.zero;
	public Vector3 localScale = Vector3.one;

	public void Start() {
		Load(BundlePath.GetByName(prefabName));
	}
	
	private void Load(string file) {
		var go = Bean<ResourceMan>.Instance.CloneWithReferenceCount(file);
		if(go != null) {
				go.transform.parent = FindParent() ?? transform;
			go.transform.localPosition = localPosition;
			go.transform.localEulerAngles = localEulerAngles;
			go.transform.localScale = localScale;
		}
	}
	
	/// <summary>
	/// Depth-first search that checks the node itself before its children; returns null when
	/// nothing matches.
	/// </summary>
	private Transform FindParent(Transform parent = null) {
		if(parent == null) {
			parent = transform;
		}
			
		if(parent.name == parentTransformName) {
			return parent;
		}
		foreach(Transform t in parent) {
			Transform rt = FindParent(t);
			if(rt != null) {
				return rt;
			}
		}
		return null;
	}
}
