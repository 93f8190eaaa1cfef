// Stand-in for the LZMA SDK's C# class Lzma.LZMA that ResourceUpdater calls to unpack the
// downloaded *.lzma resource files. Only Extract is here; the decoding itself is done by the
// SharpCompress package (SharpCompress.Compressors.LZMA.LzmaStream).
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace Lzma
{
    public static class LZMA
    {
        /// <summary>
        /// Unpacks one file in the .lzma (LZMA alone) layout: 5 bytes of coder properties, the
        /// unpacked size as 8 bytes little-endian (all bits set: unknown, the data then ends with
        /// an end marker), then the packed data, which is read to the end of input.
        /// </summary>
        public static void Extract(Stream input, Stream output)
        {
            byte[] properties = ReadExactly(input, 5);
            long size = BitConverter.ToInt64(ReadExactly(input, 8), 0);
            using (var decoder = new LzmaStream(properties, input, -1, size))
            {
                decoder.CopyTo(output);
            }
        }

        static byte[] ReadExactly(Stream input, int count)
        {
            var bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = input.Read(bytes, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException("lzma header is cut short");
                read += n;
            }
            return bytes;
        }
    }
}
