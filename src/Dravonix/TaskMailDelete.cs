/*
 * Deletes mails by id and returns the ids listed in the reply together with the new mail
 * timestamp.
 */
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskMailDelete : DravonixNetworkTaskBase {
        public class Result {
            public List<int> mailids;
            public long mail_timestamp;
        }

        private readonly List<int> mailids;

        public TaskMailDelete(List<int> mailids) {
            this.mailids = mailids;
        }

        public override void LocalDebugRun() {
            // Debug path echoes the requested ids; mail_timestamp stays 0.
            SetFinishAccept(new Result { mailids = this.mailids });
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MAIL_DELETE);
            MailDelete p = new MailDelete();
            foreach(var m in mailids) {
                p.mailids.Add(m);
            }
            Send(p);
            EndCommit();
        }

        protected void OnMailDelete_Re(MailDelete_Re re) { 
            // Ids are taken from the reply rather than from the request.
            Result result = new Result{ 
                mailids = NetDataUtil.ToList<int>(re.mailids),
                mail_timestamp = re.mail_timestamp,
            };
            SetFinishAccept(result);
        }
    }
}
