/*
 * Puts different layout containers behind one NRect Position property. Create(GameObject) checks
 * components in a fixed order: UIRootFillWidth, then UIRoot, then UIList, then UIPanel. It returns
 * a wrapper for the first match, and a screen wrapper for a null object or when nothing matches.
 * The typed overloads skip the lookup. The screen, root and fill-width wrappers discard writes.
 * The panel and list wrappers pass reads and writes through OULayoutUtils.
 */
using UnityEngine;

namespace Dravonix.UI
{
	public abstract class OULayoutObject
	{
		protected OULayoutObject()
		{

		}

		/// <summary>
		/// Order decides the result: an object that has both UIRootFillWidth and UIRoot gets the
		/// fill-width wrapper.
		/// </summary>
		public static OULayoutObject Create(GameObject go)
		{
			if (go != null)
			{		
				UIRootFillWidth root1 = go.GetComponent<UIRootFillWidth>();
				// UnityEngine.Object's bool conversion is false for a missing or destroyed
				// component.
				if (root1)
				{
					return new OULayoutRootFillWidth(root1);
				}

				UIRoot root2 = go.GetComponent<UIRoot>();
				if (root2) 
				{
					return new OULayoutRoot(root2);
				}

				UIList list = go.GetComponent<UIList>();
				if (list)
				{
					return new OULayoutList(list);
				}

				UIPanel panel = go.GetComponent<UIPanel>();
				if (panel)
				{
					return new OULayoutPanel(panel);
				}
			}

		    return new OULayoutScreen();
		}

		public static OULayoutObject Create(UIList list)
		{
			return new OULayoutList(list);
		}
		
		public static OULayoutObject Create(UIPanel panel)
		{
			return new OULayoutPanel(panel);
		}
		
		public static OULayoutObject Create(UIRootFillWidth root)
		{
			return new OULayoutRootFillWidth(root);
		}
		
		public static OULayoutObject Create(UIRoot root)
		{
			return new OULayoutRoot(root);
		}

		public static OULayoutObject CreateScreen()
		{
			return new OULayoutScreen();
		}

		/// <summary>
		/// The base auto-property only stores the value on this object; every subclass shown
		/// overrides it.
		/// </summary>
		public virtual NRect Position
		{
			get;
			set;
		}
	}

	
	class OULayoutScreen : OULayoutObject
	{
		public OULayoutScreen()
		{

		}

		public override NRect Position
		{
			get
			{
				// Computed from Screen on each read, so it follows resolution changes.
				return OULayoutUtils.GetScreenRect();
			}
			// Writes are ignored because the screen size can't be set here.
			set
			{
				
			}
		}
	}

	class OULayoutPanel : OULayoutObject
	{
		private UIPanel panel;
		
		public OULayoutPanel(UIPanel panel)
		{
			this.panel = panel;
		}	
		
		public override NRect Position
		{
			get
			{
				return OULayoutUtils.GetPanelClipRect(panel);
			}
			set
			{
				// The written rect is converted back into a center-and-size clip range.
				OULayoutUtils.SetPanelClipRect(panel, value);
			}
		}
	}

	class OULayoutRoot : OULayoutObject
	{
		private UIRoot root;
		
		public OULayoutRoot(UIRoot root)
		{
			this.root = root;
		}		
		
		public override NRect Position
		{
			get
			{
				return OULayoutUtils.GetUIRootRect(root);	
			}
			set
			{
				
			}

		}

	}
		
	class OULayoutRootFillWidth : OULayoutObject
	{
		private UIRootFillWidth rootFillWidth;
		
		public OULayoutRootFillWidth(UIRootFillWidth rootFillWidth)
		{
			this.rootFillWidth = rootFillWidth;
		}		
		
		public override NRect Position
		{
			get
			{
				return OULayoutUtils.GetUIRootFillWidth(rootFillWidth);	
			}
			set
			{
				
			}
			
		}
		
	}
	
	class OULayoutList : OULayoutObject
	{
		private UIList list;
		
		public OULayoutList(UIList list)
		{
			this.list = list;
		}		
		
		public override NRect Position
		{
			get
			{
				return OULayoutUtils.GetListRect(list);	
			}
			set
			{
				OULayoutUtils.SetListRect(list, value);
			}
		}
		
	}
}
