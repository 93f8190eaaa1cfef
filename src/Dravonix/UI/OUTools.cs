using UnityEngine;
namespace Dravonix.UI
{
	public static class OUTools
	{
		/// <summary>
		/// Keeps the child's local transform values across reparenting and copies the parent's
		/// layer.
		/// </summary>
		public static void AddChild(this GameObject parent, GameObject child)
		{
			if (child != null && parent != null)
			{
				// Save the current position
				Transform t = child.transform;
				Vector3 pos = t.localPosition;
				Quaternion rot = t.localRotation;
				Vector3 scale = t.localScale;
				
				// Set the new parent
				t.parent = parent.transform;
				
				// Restore the position
				t.localPosition = pos;
				t.localRotation = rot;
				t.localScale = scale;
				
				// Set the layer for the child
				child.layer = parent.layer;
			}
		}

		/// <summary>
		/// Converts screen pixels to UI units; with activeHeight 720 on a 1440-pixel screen, 10
		/// becomes 5.
		/// </summary>
		public static float ScreenToUI(UIRoot root, float delta)
		{
			return delta * root.activeHeight / Screen.height;
		}
	}
}
