/*
 * Computes MD5 digests of byte ranges, whole arrays or strings, and formats them as lowercase hex.
 * A single hash instance and a single StringBuilder are static, so all calls share the same state.
 */
using System.Text;
using System.Security.Cryptography;

namespace Dravonix
{
	public class MD5Utils
	{
        private static readonly MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        private static readonly StringBuilder str = new StringBuilder(16);

        public static byte[] MD5(byte[] data, int offset, int count)
        {
            return md5.ComputeHash(data, offset, count);
        }

        public static byte[] MD5(byte[] data)
        {
            return md5.ComputeHash(data);
        }

        public static byte[] MD5(string data)
        {
            // The string is turned into bytes with Encoding.Default, so its digest depends on the
            // platform's default encoding.
            return md5.ComputeHash(Encoding.Default.GetBytes(data));
        }

        public static string MD5String(string data)
        {
            return Md5ToString(MD5(data));
        }

        public static string Md5ToString(byte[] md5)
        {
            str.Length = 0;

            foreach (var v in md5)
            {
                // "x2" writes two lowercase hex digits per byte, so a 16-byte digest becomes 32
                // characters.
                str.Append(v.ToString("x2"));
            }

            return str.ToString();
        }
	}
}
