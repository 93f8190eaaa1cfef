/*
 * Marks one mail as read and returns the ids listed in the reply.
 */
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix {
    public class TaskMailRead : DravonixNetworkTaskBase {
        public class Result {
            public List<int> read;
        }

        private readonly int mailid;

        public TaskMailRead(int mailid) {
            this.mailid = mailid;
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result { read = new List<int>{mailid} });
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MAIL_READ);
            // The single id is wrapped in a one-element vector; the result is built from the
            // reply's ids, not from mailid.
            MailRead p = new MailRead { mailids = new IntVector{mailid}};
            Send(p);
            EndCommit();
        }

        protected void OnMailRead_Re(MailRead_Re re) {
            Result result = new Result { read = NetDataUtil.ToList<int>(re.mailids) };
            SetFinishAccept(result);
        }
    }
}
