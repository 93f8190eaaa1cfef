/*
 * Sends a text mail to a friend and finishes with an empty result once the reply arrives.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskMailSend : DravonixNetworkTaskBase {
        public class Result { }

        private readonly DataFriend receiver;
        private readonly string text;

        public TaskMailSend(DataFriend receiver, string text) {
            this.receiver = receiver;
            this.text = text;
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MAIL_SEND);
            // Only the receiver's id is sent, not the rest of the friend data.
            MailSend p = new MailSend { roleid = receiver.id, text = text };
            Send(p);
            EndCommit();
        }

        protected void OnMailSend_Re(MailSend_Re re) {
            SetFinishAccept(new Result());
        }
    }
}
