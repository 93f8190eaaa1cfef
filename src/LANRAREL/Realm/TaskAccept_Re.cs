/*
 * Answers TaskAccept with a result code and a vector of GTask entries, written retcode and then
 * tasks. The constructor allocates tasks so that unmarshal can pass it to the stream and Clone can
 * copy it. Its validate size of 2048 is larger than the request's 1280.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class TaskAccept_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 111;

	public int retcode;
	public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GTask> tasks; //角色可能接收功能任务，这些任务要返回

	//validate size: 2048
	public TaskAccept_Re() : base(111, 2048, 1)
	{
		tasks = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GTask>();
	}

	public override object Clone()
	{
		return new TaskAccept_Re{retcode = retcode, tasks = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GTask>)tasks.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(tasks);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		retcode = __os__.unmarshal_int();
		__os__.unmarshal(tasks);

		return __os__;
	}

}

}
