/*
 * Two static rectangle-drawing entry points; neither method body contains statements.
 */
using UnityEngine;

namespace Dravonix.UI
{
	public class OUDebug
	{
		public static void DrawLocalRect(Transform t, Bounds bounds)
		{
		}

		public static void DrawRect(Bounds bounds)
		{
		}
	}
}
