/*
 * Converts between NRect (top-left corner, y-up) and the forms NGUI uses: screen and UIRoot sizes
 * centered on the origin, and panel clip ranges stored as center plus size. It also handles widget
 * transforms with pivots, computed widget bounds, and scroll bar transforms. The margin helpers
 * derive inner rects from a container. The scroll helpers force the background pivot to TopLeft,
 * so a transform's local position is the rect's top-left corner.
 */
using UnityEngine;

namespace Dravonix.UI
{
	public static class OULayoutUtils
	{
		public static NRect GetLayoutMargin(NRect container, Margin margin)
		{
			// A container with left -100, top 50 and size 200x100, with a margin of 10 on all
			// sides, gives left -90, top 40 and size 180x80. Negative results become 0 in the
			// NRect constructor.
			return new NRect(container.left + margin.left, container.top - margin.top, container.width - margin.left - margin.right, container.height - margin.top - margin.bottom);
		}
		
		public static NRect GetLayoutRightFillHeight(NRect container, NRect content, Margin margin)
		{
			// Places a content-width strip against the right edge, inset by margin.right, filling
			// the container height minus the vertical margins.
			return new NRect (container.right - content.width - margin.right, container.top - margin.top, content.width, container.height - margin.top - margin.bottom);
		}
		
		public static NRect GetScreenRect()
		{	
			float w = Screen.width;
			float h = Screen.height;
			
			// An 800x600 screen gives left -400 and top 300, centered on the origin.
			return new NRect(-0.5f * w, 0.5f * h, w, h);
		}
		
		public static NRect GetUIRootRect(UIRoot root)
		{	
			// Screen width is scaled by the same ratio as the height to keep the aspect. A
			// 1920x1080 screen with activeHeight 720 gives a ratio of 0.667 and a width of 1280.
			float ratio = (float)root.activeHeight / Screen.height;
			
			float w = Screen.width * ratio;
			float h = root.activeHeight;
			
			return new NRect(-0.5f * w, 0.5f * h, w, h);
		}

		public static NRect GetUIRootFillWidth(UIRootFillWidth root)
		{
			return root.ViewportRect;
		}
		
		public static NRect GetPanelClipRect(UIPanel panel)
		{
			Vector4 rc = panel.clipRange;
			
			// clipRange holds the center in x,y and the size in z,w. Center (0,0) with size
			// (200,100) gives left -100 and top 50.
			return new NRect(rc.x - rc.z * 0.5f, rc.y + rc.w * 0.5f, rc.z, rc.w);
		}
		
		public static void SetPanelClipRect(UIPanel panel, NRect rc)
		{	
			// Inverse of GetPanelClipRect.
			panel.clipRange = new Vector4(rc.center.x, rc.center.y, rc.width, rc.height);
		}
		
		public static NRect GetWidgetRect(UIWidget widget)
		{
			Transform t = widget.cachedTransform;
			
			Vector3 scale = t.localScale;
			Vector3 pos = t.localPosition;
			
			Vector3 width = (Vector3)widget.relativeSize;
			Vector3 pivot = widget.pivotOffset;
			
			// Size is relativeSize scaled by localScale; the pivot offset times that size moves
			// the local position to the left and top edges.
			float w = width.x * scale.x;
			float h = width.y * scale.y;
			
			return new NRect(pos.x + pivot.x * w, pos.y + (pivot.y - 1) * h, w, h);
		}

		public static NRect GetNGUIObjectRect(this GameObject obj)
		{
			// A null object gives NRect.zero.
			if (obj == null) 
				return NRect.zero;

			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(obj.transform);
			// Center minus or plus extents gives the left and top edges; twice the extents gives
			// the full size.
			return new NRect (bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, 2*bounds.extents.x, 2*bounds.extents.y);
		}
		
		public static NRect GetListRect(UIList list)
		{
			return list.Position;
		}
		
		public static void SetListRect(UIList list, NRect rc)
		{
			list.Position = rc;
		}
		
		
		public static NRect GetScrollRect(UIScrollBar scroll)
		{	
			if (scroll.background != null)
			{
				// Reading also changes state: the background pivot is set to TopLeft before the
				// transforms are read.
				scroll.background.pivot = UIWidget.Pivot.TopLeft;
				
				Transform t1 = scroll.cachedTransform;
				Transform t2 = scroll.background.cachedTransform;
				
				// Position comes from the scroll bar's own transform; size comes from the
				// background's local scale.
				return new NRect(t1.localPosition.x, t1.localPosition.y, t2.localScale.x, t2.localScale.y);
			}
			
			return NRect.zero;
		}
		
		public static void SetScrollRect(UIScrollBar scroll, NRect rc)
		{
			if (scroll.background != null)
			{
				scroll.background.pivot = UIWidget.Pivot.TopLeft;
				
				Transform t1 = scroll.cachedTransform;
				Transform t2 = scroll.background.cachedTransform;
				
				t1.localPosition = new Vector3(rc.left, rc.top, t1.localPosition.z);
				t2.localScale = new Vector3(rc.width, rc.height, 0);
			}
		}
	}
}
