/*
 * Lists anchor objects whose local positions place a page's dungeon icons.
 */
using UnityEngine;

public class GUIRegionMapPagePos : MonoBehaviour
{
    public GameObject[] positions;
}
