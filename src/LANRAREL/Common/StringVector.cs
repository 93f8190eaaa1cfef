/*
 * An ArrayList of strings that copies itself and marshals as a compact uint32 count followed by
 * each string, read back in the same order.
 */
using System;
using System.Collections;
using LANRAREL.Common;

namespace LANRAREL.Common
{

	public class StringVector : System.Collections.ArrayList, System.ICloneable, Marshal
	{
		public StringVector()
		{
		}

		public override object Clone()
		{
			try
			{
				StringVector rt = new StringVector();
				foreach (string str in this)
				{
				  rt.Add(str);
				}
				return rt;
			}
			catch (System.Exception t)
			{
				// A non-string element makes the foreach cast throw; the error is logged and Clone
				// returns null.
				Dravonix.LogMan.Log(t.Message + " : " + t.StackTrace, new object[] {});
			}
					return null;
		}

		public OctetsStream marshal(OctetsStream os)
		{
			object[] objs = this.ToArray();
			os.compact_uint32((uint)objs.Length);
			for (int i=0; i<objs.Length; i++)
			{
				os.marshal((string)objs[i]);
			}

			return os;
		}
		public OctetsStream unmarshal(OctetsStream os)
		{  
		    // Items are appended after any already held.
		    int sz = (int)os.uncompact_uint32();
			for(int i = 0; i < sz; i++){
				Add(os.unmarshal_String());
			}

			return os;
		}
	} //StringVector


} //namespace LANRAREL
