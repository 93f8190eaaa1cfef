/*
 * Holds the protocol types allowed in a named state and that state's timeout, with a static table
 * of states looked up by name.
 */
using System;
using System.Collections.Generic;

namespace LANRAREL.IO {
	
	public sealed class State {
		private long timeout;
		private HashSet<int> set = new HashSet<int>();
		public State(long t) {
			timeout = t;
		}
		internal State(State _s) {
			try
			{
				set = new HashSet<int>(_s.set);
			}
			catch(Exception exc)
			{
				Dravonix.LogMan.Log(exc.StackTrace);
				Dravonix.LogMan.Log(exc.Message);
				System.Environment.Exit(0);
			}
			timeout = _s.timeout;
		}
		
		private static Dictionary<String, State> map = new Dictionary<String, State>();
		public static void Import(Dictionary<string, State> m) {
			if (map == null)
				map = m;
		}
		public void AddProtocolType(int type) {
			set.Add(type);
		}
		internal bool TypePolicy(int type) {
			return set.Contains(type);
		}
		internal bool TimePolicy(long t) {
			// A negative timeout means no limit; otherwise t must be below it, so with timeout 30,
			// a t of 29 passes and 30 fails.
			return timeout < 0 || t < timeout;
		}
		public static State Get(string name) {
			State state;
			// The name is upper-cased before lookup, so keys must be stored in upper case.
			if (map.TryGetValue(name.ToUpper(), out state))
			{
				return state;
			}
			return null;
		}
	}
}
