/*
 * Fetches the mail list and converts each mail into client data, along with the mail timestamp.
 */
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;
using System.Linq;

namespace Dravonix {
    public class TaskMailList : DravonixNetworkTaskBase {
        public class Result {
            public List<DataMail> list = new List<DataMail>();
            public long mail_timestamp;
        }

        public TaskMailList() {
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MAIL_LIST);
            MailList p = new MailList();
            Send(p);
            EndCommit();
        }

        protected void OnMailList_Re(MailList_Re re) {
            Result result = new Result();
            // Mails keep the reply's order.
            result.list.AddRange(re.mails.Select(x=>NetDataUtil.ToMail(x)));
            result.mail_timestamp = re.mail_timestamp;
            SetFinishAccept(result);
        }
    }
}
