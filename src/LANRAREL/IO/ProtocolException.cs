/*
 * Exception type for protocol errors, with the usual message, inner-exception and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LANRAREL.IO
{
	/**
	* 协议异常
	*/
	public class ProtocolException: Exception
	{
		public ProtocolException() : base()
		{
		}
	
		public ProtocolException(String message) : base(message)
		{
		}

		public ProtocolException(String message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Used by the runtime when deserializing the exception.
		/// </summary>
		protected ProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
