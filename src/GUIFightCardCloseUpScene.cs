/*
 * Exposes inspector references for the close-up scene's effect root, monster root and black
 * picture.
 */
using UnityEngine;

public class GUIFightCardCloseUpScene : MonoBehaviour
{
	public Transform gfxRoot;
	public Transform monsterRoot;
	public GameObject blackPic;
}
