/*
 * Deletes the role with the given id and finishes with an empty result once the reply arrives.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskRoleDelete : DravonixNetworkTaskBase {
        public class Result { }

        private readonly long roleId;

        public TaskRoleDelete(long roleId) {
            this.roleId = roleId;
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.ROLE_DELETE);
            RoleDelete p = new RoleDelete { roleid = roleId };
            Send(p);
            EndCommit();
        }

        void OnRoleDelete_Re(RoleDelete_Re p) {
            SetFinishAccept(new Result());
        }
    }
}
