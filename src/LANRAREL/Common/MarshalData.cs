using System;

namespace LANRAREL.Common
{
    /// <summary>
    /// \~chinese
    /// Marshal 数据型别
    /// \~english
    /// Integrated Marshal and Cloneable types.
    /// \~
    /// </summary>
    public abstract class MarshalData : ICloneable, Marshal
	{
		/// <summary>
		/// Subclasses supply all three members. marshal and unmarshal return the stream passed in,
		/// so calls can be chained.
		/// </summary>
		protected MarshalData() { }

		public abstract object Clone();

		public abstract OctetsStream marshal(OctetsStream os);

		public abstract OctetsStream unmarshal(OctetsStream os);
	}
}
