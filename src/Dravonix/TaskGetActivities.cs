/*
 * Fetches today's activity list. An empty ActivityGet is sent inside an ACTIVITY_GET commit, and
 * each activity in the reply is mapped through ToDungeonActivity into the Result list.
 * LocalDebugRun returns an empty list.
 */
using LANRAREL.Common;
using LANRAREL.Realm;
using System.Collections.Generic;
using LANRAREL.Realm.Data;
using System.Linq;
using LitJson;

namespace Dravonix {
/// <summary>
/// 今日活动列表
/// (c->s) Protocol.ActivityGet
/// (s->c) Protocol.ActivityGet_Re
/// </summary>
public class TaskGetActivities : DravonixNetworkTaskBase {

    public TaskGetActivities() { }

    public override void LocalDebugRun() {
        SetFinishAccept(new Result());
    }

    protected override void RemoteTaskBegin() {
        BeginCommit(TransactionType.ACTIVITY_GET);
        Send(new ActivityGet());
        EndCommit();
    }

    protected void OnActivityGet_Re(ActivityGet_Re re) {
        var activities = new Result();
        activities.AddRange(re.activitys.Select(o => NetDataUtil.ToDungeonActivity(o)));
        SetFinishAccept(activities);
    }

    public class Result : List<DataDungeonActivity> {
    }
}

}
