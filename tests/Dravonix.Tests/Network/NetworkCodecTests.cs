/*
 * Round-trip tests for the LANRAREL wire layer. They encode protocols into an OctetsStream and
 * decode them from a Stream fed in uneven pieces. They run CompressArc4 and DecompressArc4 filters
 * over chunked data, check that marshal reads past the end throw and that compact uint32 has the
 * expected sizes, and check that Decode refuses bad headers. The static constructor registers the
 * protocol list once, before any test, so the type ids that Encode writes map back to classes on
 * decode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;
using Xunit;

namespace Dravonix.Tests
{
	public class NetworkCodecTests
	{
		static NetworkCodecTests()
		{
			// As GameLinker's static constructor does for the game.
			LANRAREL.ProtocolList.RegisterProtocols();
		}

		/// <summary>
		/// Cuts array() to size() bytes, so spare capacity past the content is never compared.
		/// </summary>
		static byte[] Bytes(Octets o)
		{
			return o.array().Take(o.size()).ToArray();
		}

		[Fact]
		public void LoginReWithRoleDataDecodesBackFromUnevenPieces()
		{
			// 1L << 40 needs more than 32 bits, so this checks that the long field survives whole.
			Login_Re sent = new Login_Re { dataserial = 77, userid = 1L << 40, roleid = 9 };
			sent.roledata.rolebase.roleid = 9;
			// Mixes a Latin letter with a diacritic and a CJK character, so multi-byte string
			// encoding is exercised.
			sent.roledata.rolebase.rolename = "Ærin 龙";
			sent.roledata.rolestatus.level = 12;
			sent.roledata.rolestatus.award_day.Add(3);
			sent.roledata.rolestatus.tutorial = new Octets(new byte[] { 0, 0, 0, 5 });
			sent.roledata.rolecardpocket.cards.Add(new GCard { uuid = -2, cardid = 1001, card_level = 4 });
			sent.roledata.mails.Add(new GMail { mailid = 5, text = "hello" });
			sent.activitys.Add(new GActivity { activity_id = 3, day_of_week = 127 });
			sent.server_version = "1.0.2";
			// 300 bytes run 0..255 and then wrap to 0..43, longer than any single-byte length.
			sent.data = new Octets(Enumerable.Range(0, 300).Select(i => (byte)i).ToArray());

			OctetsStream wire = new OctetsStream();
			sent.Encode(wire);
			// Marks where the Login_Re frame ends; the KeepAlive follows it in the same buffer.
			int loginSize = wire.size();
			new KeepAlive { t = 123456789L }.Encode(wire);

			LANRAREL.IO.Stream input = new LANRAREL.IO.Stream();
			List<Protocol> got = new List<Protocol>();
			byte[] all = Bytes(wire);
			// Cumulative feeds are 1, 3, 43 and 376 bytes, then the rest. Math.Min clamps the last
			// piece to what remains, so fed never passes all.Length.
			int[] pieces = { 1, 2, 40, 333, all.Length };
			int fed = 0;
			foreach (int piece in pieces)
			{
				int n = Math.Min(piece, all.Length - fed);
				input.insert(input.size(), all, fed, n);
				fed += n;
				Protocol p;
				// Decode gives null while no frame is complete. The loop drains every complete
				// frame after each piece.
				while ((p = Protocol.Decode(input)) != null)
					got.Add(p);
				// While fewer than loginSize bytes have arrived, no protocol may come out early
				// from a partial frame.
				if (fed < loginSize)
					Assert.Empty(got);
			}

			Assert.Equal(2, got.Count);
			// An empty input shows that both frames were consumed exactly, with no bytes left
			// over.
			Assert.Equal(0, input.size());
			Login_Re re = Assert.IsType<Login_Re>(got[0]);
			Assert.Equal(77, re.dataserial);
			Assert.Equal(1L << 40, re.userid);
			Assert.Equal("Ærin 龙", re.roledata.rolebase.rolename);
			Assert.Equal(12, re.roledata.rolestatus.level);
			Assert.Equal(new[] { 3 }, re.roledata.rolestatus.award_day.Cast<int>());
			Assert.Equal(new byte[] { 0, 0, 0, 5 }, Bytes(re.roledata.rolestatus.tutorial));
			Assert.Equal(-2, re.roledata.rolecardpocket.cards[0].uuid);
			Assert.Equal(1001, re.roledata.rolecardpocket.cards[0].cardid);
			Assert.Equal("hello", re.roledata.mails.Single().text);
			Assert.Equal(127, re.activitys.Single().day_of_week);
			Assert.Equal("1.0.2", re.server_version);
			Assert.Equal(Bytes(sent.data), Bytes(re.data));
			Assert.Equal(123456789L, Assert.IsType<KeepAlive>(got[1]).t);
		}

		/// <summary>
		/// Feeds data chunk by chunk and reads each piece back after Update, so the filter's output
		/// is the same Octets changed in place. The last chunk may be short: 20000 bytes at 1500
		/// gives 13 full chunks and 500.
		/// </summary>
		static byte[] Run(Security s, byte[] data, int chunk)
		{
			List<byte> output = new List<byte>();
			for (int off = 0; off < data.Length; off += chunk)
			{
				Octets piece = new Octets(data.Skip(off).Take(chunk).ToArray());
				s.Update(piece);
				output.AddRange(Bytes(piece));
			}
			return output.ToArray();
		}

		[Fact]
		public void CompressArc4ThenDecompressArc4WithOneKeyGivesTheInputBack()
		{
			Octets key = MD5Hash.Digest(new Octets(System.Text.Encoding.ASCII.GetBytes("key material")));
			Octets otherKey = MD5Hash.Digest(new Octets(System.Text.Encoding.ASCII.GetBytes("other key")));
			// Bytes at multiples of 7 take i*31 truncated to a byte, and the rest take i/50. That
			// makes long repeated runs mixed with noise.
			byte[] input = Enumerable.Range(0, 20000).Select(i => (byte)(i % 7 == 0 ? i * 31 : i / 50)).ToArray();

			Security compress = Security.Create(Security.Type.CompressArc4);
			compress.SetParameter(key);
			byte[] wire = Run(compress, input, 1500);
			// The first 64 bytes differ, so the output is not the plain input.
			Assert.NotEqual(input.Take(64), wire.Take(64));

			Security decompress = Security.Create(Security.Type.DecompressArc4);
			decompress.SetParameter(key);
			// Decompressing in chunks of 333 rather than 1500 checks that the filter state carries
			// across chunk boundaries.
			Assert.Equal(input, Run(decompress, wire, 333));

			Security wrong = Security.Create(Security.Type.DecompressArc4);
			wrong.SetParameter(otherKey);
			byte[] garbled = null;
			Exception error = Record.Exception(() => garbled = Run(wrong, wire, 333));
			// With the wrong key either a ProtocolException or bytes unlike the input pass; only a
			// faithful round trip would fail.
			Assert.True(error is ProtocolException || !input.SequenceEqual(garbled));
		}

		[Fact]
		public void MarshalReadsPastTheEndThrowAndCompactUint32KeepsItsBoundaries()
		{
			OctetsStream shortInt = new OctetsStream(new Octets(new byte[] { 1, 2, 3 }));
			// Three bytes are one short of a 4-byte int.
			Assert.Throws<MarshalException>(() => shortInt.unmarshal_int());
			// Announces a 10-byte string, but only 2 bytes follow.
			OctetsStream shortString = new OctetsStream().compact_uint32(10);
			shortString.insert(shortString.size(), new byte[] { 65, 66 });
			Assert.Throws<MarshalException>(() => shortString.unmarshal_String());

			// Each pair is the largest value of one size and the smallest of the next: 1 byte up
			// to 0x7F, 2 up to 0x3FFF, 4 up to 0x1FFFFFFF, 5 beyond.
			uint[] values = { 0, 0x7F, 0x80, 0x3FFF, 0x4000, 0x1FFFFFFF, 0x20000000, 0xFFFFFFFF };
			int[] sizes = { 1, 1, 2, 2, 4, 4, 5, 5 };
			for (int i = 0; i < values.Length; i++)
			{
				OctetsStream os = new OctetsStream().compact_uint32(values[i]);
				Assert.Equal(sizes[i], os.size());
				Assert.Equal(values[i], os.uncompact_uint32());
				// eos shows that uncompact read exactly the bytes compact wrote.
				Assert.True(os.eos());
			}
		}

		[Fact]
		public void DecodeRefusesAnUnknownTypeAndAnOversizeFrameFromItsHeader()
		{
			LANRAREL.IO.Stream unknown = new LANRAREL.IO.Stream();
			// Header with type 9999 and body size 0.
			unknown.compact_uint32(9999).compact_uint32(0);
			Assert.Throws<ProtocolException>(() => Protocol.Decode(unknown));

			// Challenge allows 128 bytes a frame: a header announcing 1000 is refused before the body.
			LANRAREL.IO.Stream oversize = new LANRAREL.IO.Stream();
			oversize.compact_uint32(Challenge.PROTOCOL_TYPE).compact_uint32(1000);
			// Ten bytes are far short of the 1000 announced, so a throw rather than null shows the
			// check runs on the header alone.
			oversize.insert(oversize.size(), new byte[10]);
			Assert.Throws<ProtocolException>(() => Protocol.Decode(oversize));
		}
	}
}
