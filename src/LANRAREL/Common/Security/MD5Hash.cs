namespace LANRAREL.Common.Security
{
	public static class MD5Hash
	{
		/// <summary>
		/// The 16-byte MD5 hash of the content.
		/// </summary>
		public static Octets Digest(Octets data)
		{
			return new Octets(System.Security.Cryptography.MD5.HashData(new System.ReadOnlySpan<byte>(data.array(), 0, data.size())));
		}
	}
}
