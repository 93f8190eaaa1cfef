using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
	/// <summary>
	/// Wire form: element count as a compact uint32, then each element's own fields. Decoded
	/// elements are appended after any existing ones.
	/// </summary>
	public class RpcDataVector<T> : List<T>, Marshal, ICloneable where T : Marshal, ICloneable, new()
	{
		public RpcDataVector()
		{
		}

		/// <summary>
		/// A deep copy: every element is cloned.
		/// </summary>
		public object Clone()
		{
			RpcDataVector<T> v = new RpcDataVector<T>();
			foreach (T e in this)
			{
				v.Add((T)e.Clone());
			}
			return v;
		}

		public OctetsStream marshal(OctetsStream os)
		{
			os.compact_uint32((uint)Count);
			foreach (T e in this)
			{
				os.marshal(e);
			}
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			int size = (int)os.uncompact_uint32();
			for (int i = 0; i < size; i++)
			{
				T e = new T();
				os.unmarshal(e);
				Add(e);
			}
			return os;
		}
	}
}
