/*
 * What to destroy: only the script, or its whole game object.
 */
using UnityEngine;

public enum destoryMode
{
    script,
    gameObject,
}
