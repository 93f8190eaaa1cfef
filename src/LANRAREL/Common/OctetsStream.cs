using System;
using System.Text;

namespace LANRAREL.Common
{
	/// <summary>
	/// Octets with a read position. Every marshal call appends at the end and returns this, so
	/// calls chain; every unmarshal call reads at the position and throws MarshalException when
	/// the content ends first. Fixed-width numbers are big-endian; a string is its UTF-8 byte count
	/// as a compact uint32 followed by the bytes; an Octets value is its size as a compact uint32
	/// followed by its content.
	/// </summary>
	public class OctetsStream : Octets
	{
		internal int pos;
		private int tranpos;

		public OctetsStream()
		{
		}

		public OctetsStream(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// A stream over a copy of the given content, read from its start.
		/// </summary>
		public OctetsStream(Octets o) : base(o.size())
		{
			insert(0, o);
		}

		public bool eos()
		{
			return pos >= size();
		}

		/// <summary>
		/// Begin marks the read position, Rollback returns to the mark, Commit keeps what was read.
		/// </summary>
		public OctetsStream Begin()
		{
			tranpos = pos;
			return this;
		}

		public OctetsStream Rollback()
		{
			pos = tranpos;
			return this;
		}

		public OctetsStream Commit()
		{
			tranpos = pos;
			return this;
		}

		private OctetsStream push(long value, int bytes)
		{
			byte[] b = new byte[bytes];
			for (int i = bytes - 1; i >= 0; --i, value >>= 8)
				b[i] = (byte)value;
			insert(size(), b);
			return this;
		}

		public OctetsStream marshal(byte x)
		{
			return push(x, 1);
		}

		public OctetsStream marshal(short x)
		{
			return push(x, 2);
		}

		public OctetsStream marshal(int x)
		{
			return push(x, 4);
		}

		public OctetsStream marshal(long x)
		{
			return push(x, 8);
		}

		public OctetsStream marshal(string x)
		{
			byte[] b = Encoding.UTF8.GetBytes(x ?? string.Empty);
			compact_uint32((uint)b.Length);
			insert(size(), b);
			return this;
		}

		public OctetsStream marshal(Octets x)
		{
			compact_uint32((uint)x.size());
			insert(size(), x);
			return this;
		}

		public OctetsStream marshal(Marshal x)
		{
			return x.marshal(this);
		}

		/// <summary>
		/// Below 0x80 one byte; below 0x4000 two bytes with the top bit set; below 0x20000000 four
		/// bytes with the top two bits set; else the byte 0xE0 and four bytes.
		/// </summary>
		public OctetsStream compact_uint32(uint x)
		{
			if (x < 0x80)
				return push(x, 1);
			if (x < 0x4000)
				return push(x | 0x8000, 2);
			if (x < 0x20000000)
				return push(x | 0xC0000000, 4);
			push(0xE0, 1);
			return push(x, 4);
		}

		private long pop(int bytes)
		{
			if (pos + bytes > size())
				throw new MarshalException();
			byte[] b = array();
			long value = 0;
			for (int i = 0; i < bytes; ++i)
				value = (value << 8) | b[pos++];
			return value;
		}

		public byte unmarshal_byte()
		{
			return (byte)pop(1);
		}

		public short unmarshal_short()
		{
			return (short)pop(2);
		}

		public int unmarshal_int()
		{
			return (int)pop(4);
		}

		public long unmarshal_long()
		{
			return pop(8);
		}

		public uint uncompact_uint32()
		{
			if (pos >= size())
				throw new MarshalException();
			switch (array()[pos] & 0xE0)
			{
			case 0xE0:
				++pos;
				return (uint)pop(4);
			case 0xC0:
				return (uint)pop(4) & 0x1FFFFFFF;
			case 0xA0:
			case 0x80:
				return (uint)pop(2) & 0x3FFF;
			}
			return (uint)pop(1);
		}

		private byte[] pop_bytes()
		{
			int len = (int)uncompact_uint32();
			if (len < 0 || len > size() - pos)
				throw new MarshalException();
			byte[] b = new byte[len];
			Buffer.BlockCopy(array(), pos, b, 0, len);
			pos += len;
			return b;
		}

		public string unmarshal_String()
		{
			return Encoding.UTF8.GetString(pop_bytes());
		}

		public Octets unmarshal_Octets()
		{
			return new Octets(pop_bytes());
		}

		/// <summary>
		/// Fills the given Octets in place with the next Octets value.
		/// </summary>
		public OctetsStream unmarshal(Octets o)
		{
			o.replace(pop_bytes());
			return this;
		}

		public OctetsStream unmarshal(Marshal m)
		{
			return m.unmarshal(this);
		}
	}
}
