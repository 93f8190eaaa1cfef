/*
 * Carries a vector of task ids in the field id and is answered by TaskAccept_Re, type 111. Its
 * layout is the same single IntVector as TaskFinish; only the type numbers differ, 110 versus 112.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//接受任务
public class TaskAccept : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 110;

	public LANRAREL.Common.IntVector id;

	//validate size: 1280
	public TaskAccept() : base(110, 1280, 1)
	{
		id = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new TaskAccept{id = (LANRAREL.Common.IntVector)id.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(id);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.unmarshal(id);

		return __os__;
	}

}

}
