using System;

namespace LANRAREL.Common
{
	/// <summary>
	/// Growable byte buffer. The content always starts at index 0 of array(), so array() and
	/// size() can be handed to a socket as they are; capacity() is the length of that array.
	/// </summary>
	public class Octets : ICloneable
	{
		private static readonly byte[] empty = new byte[0];
		private byte[] buffer;
		private int count;

		public Octets()
		{
			buffer = empty;
		}

		/// <summary>
		/// An empty buffer with room for capacity bytes.
		/// </summary>
		public Octets(int capacity)
		{
			buffer = capacity > 0 ? new byte[capacity] : empty;
		}

		/// <summary>
		/// A copy of the given bytes.
		/// </summary>
		public Octets(byte[] bytes)
		{
			buffer = (byte[])bytes.Clone();
			count = bytes.Length;
		}

		public int size()
		{
			return count;
		}

		public int capacity()
		{
			return buffer.Length;
		}

		/// <summary>
		/// The backing array itself, not a copy: only its first size() bytes are content.
		/// </summary>
		public byte[] array()
		{
			return buffer;
		}

		public Octets clear()
		{
			count = 0;
			return this;
		}

		/// <summary>
		/// Grows the capacity to at least size bytes; never shrinks it.
		/// </summary>
		public Octets reserve(int size)
		{
			if (size > buffer.Length)
			{
				byte[] grown = new byte[size];
				Buffer.BlockCopy(buffer, 0, grown, 0, count);
				buffer = grown;
			}
			return this;
		}

		/// <summary>
		/// Sets the content length; bytes added at the end are zero.
		/// </summary>
		public Octets resize(int size)
		{
			if (size > buffer.Length)
				reserve(Math.Max(size, buffer.Length * 2));
			else if (size > count)
				Array.Clear(buffer, count, size - count);
			count = size;
			return this;
		}

		/// <summary>
		/// Removes the bytes from index from up to, but not including, index to.
		/// </summary>
		public Octets erase(int from, int to)
		{
			Buffer.BlockCopy(buffer, to, buffer, from, count - to);
			count -= to - from;
			return this;
		}

		public Octets insert(int pos, byte[] data, int off, int len)
		{
			if (count + len > buffer.Length)
				reserve(Math.Max(count + len, buffer.Length * 2));
			Buffer.BlockCopy(buffer, pos, buffer, pos + len, count - pos);
			Buffer.BlockCopy(data, off, buffer, pos, len);
			count += len;
			return this;
		}

		public Octets insert(int pos, byte[] data)
		{
			return insert(pos, data, 0, data.Length);
		}

		public Octets insert(int pos, Octets data)
		{
			return insert(pos, data.buffer, 0, data.count);
		}

		/// <summary>
		/// Makes the content a copy of the given bytes.
		/// </summary>
		public Octets replace(byte[] data)
		{
			count = 0;
			return insert(0, data);
		}

		/// <summary>
		/// A deep copy of the content.
		/// </summary>
		public object Clone()
		{
			Octets o = new Octets(count);
			return o.insert(0, this);
		}
	}
}
