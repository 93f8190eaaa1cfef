/*
 * Value rectangle anchored at its top-left corner in a y-up space, so bottom and center are
 * measured downward from top. The constructor turns negative (and NaN) widths and heights into 0.
 * Equality compares the four fields exactly. The hash comes from the formatted string, so rects
 * that are equal under == hash alike.
 */
using System;
using UnityEngine;
namespace Dravonix.UI
{
	/**
	 * Rectangle with width and height.
	 */
	public struct NRect
	{
		public float left;
		public float top;
		public float width;
		public float height;

		public static readonly NRect zero = new NRect(0, 0, 0, 0);

		public NRect(float left, float top, float width, float height)
		{
			this.left = left;
			this.top = top;
			this.width = width > 0 ? width : 0;
			this.height = height > 0 ? height : 0;
		}

		public float right { get { return left + width; } }

		/// <summary>
		/// With left 10, top 50, width 20 and height 30: right is 30, bottom is 20, and center is
		/// (20, 35).
		/// </summary>
		public float bottom { get { return top - height; } }

		public Vector2 size { get{ return new Vector2(width, height); } }

		public Vector2 center { get { return new Vector2(left + width / 2, top - height / 2); } }

		public override string ToString()
		{
			return String.Format("[NRect: left={0}, top={1}, width={2}, height={3}]", left, top, width, height);
		}

		public override bool Equals(object o)
		{
			return o is NRect && this == (NRect)o;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public static bool operator == (NRect lhs, NRect rhs)
		{
			return	lhs.left == rhs.left &&
				lhs.top == rhs.top &&
				lhs.width == rhs.width &&
				lhs.height == rhs.height;
		}
		
		public static bool operator != (NRect lhs, NRect rhs)
		{
			return	lhs.left != rhs.left ||
				lhs.top != rhs.top ||
				lhs.width != rhs.width ||
				lhs.height != rhs.height;
		}
	}

}
