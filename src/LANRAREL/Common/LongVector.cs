/*
 * A list of boxed longs, written to an OctetsStream as a compact count followed by each long.
 */
using System;
using System.Collections;

namespace LANRAREL.Common
{
	public class LongVector : ArrayList, ICloneable, Marshal
	{
		public LongVector() { }

		public override object Clone()
		{ 
			try
			{
				LongVector os = new LongVector();
				// Unboxing needs every element to be a boxed long; anything else throws, and Clone
				// then returns null.
				foreach (long c in this)
                {
					os.Add(c);
                }
				return os;
			}
			catch(Exception ) { } 
			return null;
		}

		public OctetsStream marshal(OctetsStream os)
		{
			object[] array = ToArray();
			os.compact_uint32((uint)array.Length);
			for (int i = 0; i < array.Length; i++)
            {
				os.marshal((long)array[i]);
            }
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			int size = (int)os.uncompact_uint32();
			for (int i = 0; i < size; i++)
            {
				// Appends after any existing elements.
				Add(os.unmarshal_long());
            }
			return os;
		}
	}
}
