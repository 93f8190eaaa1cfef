/*
 * Builds a dot-separated path of transform names from the root down, e.g. Root.Panel.Button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectDebug
{
	public static string FormatPath(Transform t)
	{
		var list = new List<string>();
		while (t != null) {
			list.Add(t.name);
			t = t.parent;
		}
		list.Reverse();
		return string.Join(".", list.ToArray());
	}
}
