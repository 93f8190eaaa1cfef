using System.Security.Cryptography;

namespace LANRAREL.Common.Security
{
	/// <summary>
	/// Update overwrites every byte of the given Octets with cryptographically random bytes.
	/// </summary>
	public class Random : Security
	{
		public override Octets Update(Octets data)
		{
			RandomNumberGenerator.Fill(new System.Span<byte>(data.array(), 0, data.size()));
			return data;
		}
	}
}
