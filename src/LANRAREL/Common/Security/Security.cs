using System;
using System.IO;
using System.IO.Compression;

namespace LANRAREL.Common.Security
{
	/// <summary>
	/// A filter that a session runs over every byte it sends (osec) or receives (isec). Update
	/// transforms the given Octets in place, and a filter keeps its state from one call to the
	/// next, so the data may come in pieces of any size.
	/// Null passes the data through. CompressArc4 deflates each call's data and ends it with a
	/// sync flush, so what was sent can be decoded as soon as it arrives, then ciphers it with RC4
	/// keyed by the parameter. DecompressArc4 is its reverse at the other end. Without a parameter
	/// the RC4 stage is left out. Both ends of a connection are this library.
	/// </summary>
	public class Security : ICloneable
	{
		public enum Type
		{
			Null,
			CompressArc4,
			DecompressArc4,
		}

		private Type type;
		protected byte[] key;
		// The RC4 stream of the key; null while no key is set. Null passes data through and never reads it.
		private Arc4 arc4;

		public static Security Create(Type type)
		{
			Security s;
			switch (type)
			{
			case Type.CompressArc4:
				s = new CompressArc4();
				break;
			case Type.DecompressArc4:
				s = new DecompressArc4();
				break;
			default:
				s = new Security();
				break;
			}
			s.type = type;
			return s;
		}

		/// <summary>
		/// A new filter of the same type and key, starting from the beginning of a stream.
		/// </summary>
		public object Clone()
		{
			Security s = Create(type);
			if (key != null)
				s.SetParameter(new Octets(key));
			return s;
		}

		public virtual void SetParameter(Octets param)
		{
			key = new byte[param.size()];
			Buffer.BlockCopy(param.array(), 0, key, 0, key.Length);
			arc4 = key.Length > 0 ? new Arc4(key) : null;
		}

		public virtual Octets Update(Octets data)
		{
			return data;
		}

		/// <summary>
		/// RC4 stream cipher; the same call enciphers and deciphers.
		/// </summary>
		private sealed class Arc4
		{
			private readonly byte[] s = new byte[256];
			private int i, j;

			public Arc4(byte[] key)
			{
				for (int n = 0; n < 256; n++)
					s[n] = (byte)n;
				for (int n = 0, m = 0; n < 256; n++)
				{
					m = (m + s[n] + key[n % key.Length]) & 0xFF;
					byte t = s[n]; s[n] = s[m]; s[m] = t;
				}
			}

			public void Update(byte[] data, int len)
			{
				for (int n = 0; n < len; n++)
				{
					i = (i + 1) & 0xFF;
					j = (j + s[i]) & 0xFF;
					byte t = s[i]; s[i] = s[j]; s[j] = t;
					data[n] ^= s[(s[i] + s[j]) & 0xFF];
				}
			}
		}

		private sealed class CompressArc4 : Security
		{
			private readonly MemoryStream sink = new MemoryStream();
			private readonly DeflateStream deflate;

			public CompressArc4()
			{
				deflate = new DeflateStream(sink, CompressionLevel.Fastest, true);
			}

			public override Octets Update(Octets data)
			{
				if (data.size() == 0)
					return data;
				deflate.Write(data.array(), 0, data.size());
				deflate.Flush();
				data.replace(sink.ToArray());
				sink.SetLength(0);
				if (arc4 != null)
					arc4.Update(data.array(), data.size());
				return data;
			}
		}

		private sealed class DecompressArc4 : Security
		{
			private readonly Pipe pipe = new Pipe();
			private readonly DeflateStream inflate;
			private readonly byte[] chunk = new byte[16 * 1024];

			public DecompressArc4()
			{
				inflate = new DeflateStream(pipe, CompressionMode.Decompress);
			}

			/// <summary>
			/// Data that does not inflate throws LANRAREL.IO.ProtocolException.
			/// </summary>
			public override Octets Update(Octets data)
			{
				if (data.size() == 0)
					return data;
				if (arc4 != null)
					arc4.Update(data.array(), data.size());
				pipe.Feed(data);
				data.clear();
				try
				{
					int n;
					while ((n = inflate.Read(chunk, 0, chunk.Length)) > 0)
						data.insert(data.size(), chunk, 0, n);
				}
				catch (InvalidDataException e)
				{
					throw new LANRAREL.IO.ProtocolException("Bad compressed data", e);
				}
				return data;
			}
		}

		/// <summary>
		/// The inflater's source: hands out what was fed and reads 0 bytes when it runs dry, which
		/// the inflater takes as "no more input for now".
		/// </summary>
		private sealed class Pipe : Stream
		{
			private byte[] data = new byte[0];
			private int offset;

			public void Feed(Octets o)
			{
				byte[] rest = new byte[data.Length - offset + o.size()];
				Buffer.BlockCopy(data, offset, rest, 0, data.Length - offset);
				Buffer.BlockCopy(o.array(), 0, rest, data.Length - offset, o.size());
				data = rest;
				offset = 0;
			}

			public override int Read(byte[] buffer, int off, int count)
			{
				int n = Math.Min(count, data.Length - offset);
				Buffer.BlockCopy(data, offset, buffer, off, n);
				offset += n;
				return n;
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override void Flush() { }
			public override long Seek(long o, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int off, int count) { throw new NotSupportedException(); }
		}
	}
}
