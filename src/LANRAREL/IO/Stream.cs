using LANRAREL.Common;

namespace LANRAREL.IO {
	/// <summary>
	/// Input stream tied to its session, carrying decode progress and policy flags.
	/// </summary>
	public sealed class Stream : OctetsStream
	{
		internal Session	session;
		internal int 		checked_size = 0;
		internal bool		check_policy = true;
		/// <summary>
		/// A stream of no session, for decoding outside a Session; the policy checks that need a
		/// session are skipped.
		/// </summary>
		public Stream() {
		}
		internal Stream(Session s) {
			session = s;
		}
		internal Stream(Session s, int size): base(size) {
			session = s;
		}
	}
}
