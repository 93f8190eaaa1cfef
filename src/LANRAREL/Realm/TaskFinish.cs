/*
 * Carries a vector of task ids in the field id, marshalled as that one vector. It matches
 * TaskAccept in layout and validate size (1280) and differs only in its type number, 112.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class TaskFinish : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 112;

	public LANRAREL.Common.IntVector id;

	//validate size: 1280
	public TaskFinish() : base(112, 1280, 1)
	{
		id = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new TaskFinish{id = (LANRAREL.Common.IntVector)id.Clone()};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(id);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// The result of this call is not assigned back to id, so it depends on the vector the
		// constructor created.
		__os__.unmarshal(id);

		return __os__;
	}

}

}
