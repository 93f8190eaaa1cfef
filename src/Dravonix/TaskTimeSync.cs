/*
 * Estimates the offset between the server clock and the local clock from a single KeepAlive round
 * trip.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskTimeSync : NetworkTask {
        public class Result {
            public long server_time_offset;
        }

        private long stampSend;

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            stampSend = Bean<TimeMan>.Instance.LocalMachineTime();
            Send(new KeepAlive());
        }

        void OnKeepAlive(KeepAlive p) {
            long stampRe = Bean<TimeMan>.Instance.LocalMachineTime();
            // Half the round trip is taken off the server stamp to estimate server time at the
            // moment of sending. Example: sent at 1000 and received at 1200 with a server t of
            // 5000 gives 4900, so the offset is 3900.
            long serverSend = p.t - (stampRe - stampSend) / 2;
            long offset = serverSend - stampSend;
            SetFinishAccept(new Result { server_time_offset = offset });
        }

    }
}
