/*
 * A list of boxed ints, written to an OctetsStream as a compact count followed by each int.
 */
using System;
using System.Collections;

namespace LANRAREL.Common
{
	public class IntVector : ArrayList, ICloneable, Marshal
	{
		public IntVector() { }

		public override object Clone()
		{ 
			try
			{
				IntVector os = new IntVector();
				// Unboxing needs every element to be a boxed int; anything else throws, and Clone
				// then returns null.
				foreach (int c in this)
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
				os.marshal((int)array[i]);
            }
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			int size = (int)os.uncompact_uint32();
			for (int i = 0; i < size; i++)
            {
				// Appends after any existing elements.
				Add(os.unmarshal_int());
            }
			return os;
		}
	}
}
