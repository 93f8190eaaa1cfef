/*
 * Holds an inspector-set array of effect objects and has no behaviour.
 */
using UnityEngine;

public class GUIFightGfxCallable : MonoBehaviour {
	public GameObject[] effects;
}
