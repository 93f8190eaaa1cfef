/*
 * Which shader color to set: none, the main color or the tint color.
 */
using UnityEngine;

public enum setShaderColor
{
    None,
    MainColor,
    TintColor,
}
