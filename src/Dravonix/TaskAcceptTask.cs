/*
 * Asks the server to accept a list of tasks. The reply is split into accepted task items and a
 * list of requested ids that the reply did not contain.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Realm;
using LANRAREL.Common;
using LANRAREL.Realm.Data;

namespace Dravonix {

    public class TaskAcceptTask : DravonixNetworkTaskBase {

        public class Result { 
            public List<DataTaskItem> justAcceptedTaskItems = new List<DataTaskItem>();
            public List<int> blackList = new List<int>();
        }

        private IntVector taskIds;

        protected TaskAcceptTask() { }

        /// <summary>
        /// Copies the ids into the protocol's IntVector so that the request can carry them.
        /// </summary>
        public TaskAcceptTask(List<int> ids) {
            taskIds = new IntVector();
            foreach (var v in ids) {
                taskIds.Add(v);
            }
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.TASK_ACCEPT);
            TaskAccept p = new TaskAccept { id = taskIds };
            Send(p);
            EndCommit();
        }

        protected void OnTaskAccept_Re(TaskAccept_Re p) {
            Result result = new Result();

            List<int> acceptedTaskIds = new List<int>();
            // Every returned id counts as accepted, even when no ConfTask exists for it; such
            // tasks are only left out of justAcceptedTaskItems.
            foreach (GTask task in p.tasks) {
                acceptedTaskIds.Add(task.task_id);
                ConfTask confTask = Config.Get<ConfTask>(task.task_id, true);
                if (confTask != null) {
                    result.justAcceptedTaskItems.Add(NetDataUtil.ToAcceptTaskItemData(task, confTask));
                }
            }

            // Example: requesting 3, 5 and 7 with a reply that holds 3 and 7 puts 5 in blackList.
            foreach (int id in taskIds) {
                if (!acceptedTaskIds.Contains(id)) {
                    result.blackList.Add(id);
                }
            }

            SetFinishAccept(result);
        }
    }
}
