/*
 * Claims a mail's attachment, optionally deleting the mail. It returns the currencies, item, card
 * and the new mail timestamp.
 */
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix {
    public class TaskMailGetAttachment : DravonixNetworkTaskBase {
        public class Result {
            public int mailid;
            public bool del;
            public int money;
            public int friendpoint;
            public int cash;
            public int medal;
            public DataItem item;
            public DataCard card;
            public long mail_timestamp;
        }

        private readonly int mailid;
        private readonly bool del;

        public TaskMailGetAttachment(int mailid, bool del) {
            this.mailid = mailid;
            this.del = del;
        }

        public override void LocalDebugRun() {
            // Debug path only echoes mailid and del; all rewards stay at their defaults.
            SetFinishAccept(new Result { mailid = mailid, del = del });
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MAIL_GET_ATTACHMENT);
            // del travels as 1 or 0 and is read back the same way.
            MailGetAttachment p = new MailGetAttachment { mailid = this.mailid, del = del ? 1 : 0 };
            Send(p);
            EndCommit();
        }

        protected void OnMailGetAttachment_Re(MailGetAttachment_Re re) {
            // Every field comes from the reply, including mailid and del, not from the task's own
            // fields.
            Result result = new Result{
                mailid = re.mailid, 
                del = re.del == 1 ? true : false,
                money = re.money,
                friendpoint = re.friendpoint,
                cash = re.cash,
                medal = re.medal,
                item = NetDataUtil.ToItem(re.item),
                card = NetDataUtil.ToCard(re.card),
                mail_timestamp = re.mail_timestamp,
            };
            SetFinishAccept(result);
        }
    }
}
