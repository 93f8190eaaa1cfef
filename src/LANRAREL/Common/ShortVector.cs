/*
 * An ArrayList of boxed shorts that can copy itself and marshals as a compact uint32 count
 * followed by each short.
 */
using System;
using System.Collections;
using LANRAREL.Common;

namespace LANRAREL.Common
{

	public class ShortVector : System.Collections.ArrayList, System.ICloneable, Marshal
	{
		public ShortVector()
		{
		}

		public override object Clone()
		{
			try
			{
				ShortVector rt = new ShortVector();
				foreach (short str in this)
				{
				  rt.Add(str);
				}
				return rt;
			}
			catch (System.Exception)
			{
			}
					return null;
		}

		public OctetsStream marshal(OctetsStream os)
		{
			object[] objs = this.ToArray();
			os.compact_uint32((uint)objs.Length);
			for (int i=0; i<objs.Length; i++)
			{
				// The unboxing cast needs each element to be a boxed short; a boxed int would
				// throw here.
				os.marshal((short)objs[i]);
			}

			return os;
		}
		public OctetsStream unmarshal(OctetsStream os)
		{  
		    // Read items are appended after any existing ones rather than replacing them.
		    int sz = (int)os.uncompact_uint32();
			for(int i = 0; i < sz; i++){
				Add(os.unmarshal_short());
			}
			return os;
		}
	} //ShortVector


} //namespace LANRAREL
