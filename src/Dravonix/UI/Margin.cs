/*
 * Serializable set of four float insets with value equality. Equals compares all four fields using
 * float.Equals and requires the exact same runtime type. The == and != operators go through the
 * static object.Equals, so two null margins are equal and a null and a non-null margin are not.
 */
using System;

namespace Dravonix.UI
{
	[Serializable]
	public class Margin
	{
		public float left;
		public float top;
		public float right;
		public float bottom;

		public Margin()
		{
			left = top = right = bottom = 0;
		}

		public Margin(float left, float top, float right, float bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// Returns the larger vertical inset: top 4 and bottom 10 give 10. The list classes pass
		/// this value as their item spacing.
		/// </summary>
		public float VerticalMax
		{
			get
			{
				return top > bottom ? top : bottom;
			}
		}
		
		public float HorizontalMax
		{
			get
			{
				return left > right ? left : right;
			}
		}

		protected bool Equals(Dravonix.UI.Margin other)
		{
			return left.Equals(other.left) && top.Equals(other.top) && right.Equals(other.right) && bottom.Equals(other.bottom);
		}
		
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((Dravonix.UI.Margin) obj);
		}
				
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = left.GetHashCode();
				// The standard 397-multiply-xor combine; inside unchecked, overflow wraps instead
				// of throwing.
				hashCode = (hashCode*397) ^ top.GetHashCode();
				hashCode = (hashCode*397) ^ right.GetHashCode();
				hashCode = (hashCode*397) ^ bottom.GetHashCode();
				return hashCode;
			}
		}
		
		public static bool operator ==(Dravonix.UI.Margin left, Dravonix.UI.Margin right)
		{
			return Equals(left, right);
		}
		
		public static bool operator !=(Dravonix.UI.Margin left, Dravonix.UI.Margin right)
		{
			return !Equals(left, right);
		}
	}

	
}
