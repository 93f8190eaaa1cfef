/*
 * Measures elapsed whole seconds since construction or the last Reset, using Unix-epoch UTC
 * seconds truncated toward zero.
 */
using System;

namespace LANRAREL.Common {
    public class WatchDog {
        static readonly DateTime epoch = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);

        private long t;
        public WatchDog() {
            t = GetTime();
        }
        public static long GetTime() {
            return (long)((DateTime.UtcNow - epoch).TotalSeconds);
        }
        public long Elapse() {
            return GetTime() - t;
        }
        public void Reset() {
            t = GetTime();
        }
    }
}
