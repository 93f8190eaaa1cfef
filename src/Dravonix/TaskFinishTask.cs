/*
 * Network task that asks to finish one task by id and turns the reply into a plain Result of
 * currencies, cards, items and finished task ids. The id given to the constructor is sent as a
 * single-element request inside a TASK_FINISH commit. The reply handler converts each network card
 * and item through NetDataUtil and passes the Result to SetFinishAccept. LocalDebugRun skips the
 * request and accepts an empty Result.
 */
using UnityEngine;
using Dravonix.Unity;
using System.Collections.Generic;
using LANRAREL.Realm;

namespace Dravonix
{
    public class TaskFinishTask : DravonixNetworkTaskBase
    {
        /// <summary>
        /// Counters default to zero and the lists start empty, so an empty Result reads as a finish
        /// that granted nothing.
        /// </summary>
        public class Result
        {
            public int cash = 0;
            public int money = 0;
            public int friendpoint = 0;
            public int exp = 0;
            public int spirit = 0;
            public readonly List<DataCard> cards = new List<DataCard>();
            public readonly List<DataItem> items = new List<DataItem>();
            public readonly List<int> finishedTaskIds = new List<int>();
        }

        private int taskId;

        /// <summary>
        /// Leaves taskId at zero; being protected, code outside the type hierarchy has to go
        /// through the id constructor.
        /// </summary>
        protected TaskFinishTask()
        {
        }

        public TaskFinishTask(int id)
        {
            taskId = id;
        }

        public override void LocalDebugRun()
        {
            SetFinishAccept(new Result ());
        }

        protected override void RemoteTaskBegin()
        {
            // The request is built and sent between BeginCommit and EndCommit, under the
            // TASK_FINISH transaction type.
            BeginCommit(TransactionType.TASK_FINISH);
            TaskFinish req = new TaskFinish();
            req.id.Add(taskId);
            Send(req);
            EndCommit();
        }

        protected void OnTaskFinish_Re(TaskFinish_Re p)
        {
            var result = new Result();
            result.cash = p.cash;
            result.money = p.money;
            result.friendpoint = p.friendpoint;
            result.exp = p.exp;
            result.spirit = p.spirit;
            foreach(var data_card_lanrarel in p.cards)
            {
                result.cards.Add(NetDataUtil.ToCard(data_card_lanrarel));
            }	
            foreach(var data_item_lanrarel in p.items)
            {
                result.items.Add(NetDataUtil.ToItem(data_item_lanrarel));
            }
            // Only the task_id of each returned task is kept, in the order the reply lists them.
            foreach(var task_lanrarel in p.tasks)
            {
                result.finishedTaskIds.Add(task_lanrarel.task_id);
            }
            SetFinishAccept(result);
        }
    }
}
