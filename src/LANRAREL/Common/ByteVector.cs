/*
 * A list of boxed bytes, written to an OctetsStream as a compact count followed by each byte.
 */
using System;
using System.Collections;

namespace LANRAREL.Common
{
	public class ByteVector : ArrayList, ICloneable, Marshal
	{
		public ByteVector() { }

		public override object Clone()
		{ 
			try
			{
				ByteVector os = new ByteVector();
				// Unboxing needs every element to be a boxed byte; anything else throws, and Clone
				// then returns null.
				foreach (byte c in this)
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
				os.marshal((byte)array[i]);
            }
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			int size = (int)os.uncompact_uint32();
			for (int i = 0; i < size; i++)
            {
				// Appends after any existing elements.
				Add(os.unmarshal_byte());
            }
			return os;
		}
	}
}
