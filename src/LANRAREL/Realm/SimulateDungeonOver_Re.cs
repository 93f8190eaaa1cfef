/*
 * Answers SimulateDungeonOver with a result code, the dungeon id, a result byte, a message string,
 * an int flag and a byte validate_result. Only message needs setting up, to string.Empty, because
 * Clone calls Clone on it; the other fields are value types copied directly. The fields go on the
 * wire in declaration order.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class SimulateDungeonOver_Re : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 115;

	public int retcode;
	public int dungeonid;
	public byte result;          // END_RESULT_FAILED 通关失败   END_RESULT_SUCCEED通关成功
	public string message;       // 通过信息
	public int result_flag;      // 与客户端相对应
	public byte validate_result;  // 验证用

	//validate size: 128
	public SimulateDungeonOver_Re() : base(115, 128, 1)
	{
		message = string.Empty;
	}

	public override object Clone()
	{
		return new SimulateDungeonOver_Re{retcode = retcode, dungeonid = dungeonid, result = result, message = (string)message.Clone(), result_flag = result_flag, validate_result = validate_result};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(retcode);
		__os__.marshal(dungeonid);
		__os__.marshal(result);
		__os__.marshal(message);
		__os__.marshal(result_flag);
		__os__.marshal(validate_result);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// result and validate_result use the byte reads and the other numbers use int reads,
		// mirroring marshal.
		retcode = __os__.unmarshal_int();
		dungeonid = __os__.unmarshal_int();
		result = __os__.unmarshal_byte();
		message = __os__.unmarshal_String();
		result_flag = __os__.unmarshal_int();
		validate_result = __os__.unmarshal_byte();

		return __os__;
	}

}
}
