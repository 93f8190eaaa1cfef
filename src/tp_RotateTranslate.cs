/*
 * Serializable inspector data only: VECTOR3 holds one axis's animate flag, play mode, value range
 * and speed, and TRANSFORM groups three of them for x, y and z.
 */
using System;

using Dravonix;
using Dravonix.Unity;

using UnityEngine;

[System.Serializable]
public class VECTOR3
{
	public bool animate = false;
	public aPlayMode playMode;
	public float valMin = 0.0f;
	public float valMax = 90f;
	public float speed = 5.0f;
}

[System.Serializable]
public class TRANSFORM
{
	public VECTOR3 x;
	public VECTOR3 y;
	public VECTOR3 z;
}
