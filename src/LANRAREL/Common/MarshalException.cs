/*
 * Exception type for failures while marshalling or unmarshalling data.
 */
using System;

namespace LANRAREL.Common
{
	/// <summary>
	/// Marshal/Unmarshal 失败时抛出的异常
	/// </summary>
	public sealed class MarshalException : Exception
	{
		public MarshalException() : base() { }
		public MarshalException(string msg) : base(msg) { }
	}
}
