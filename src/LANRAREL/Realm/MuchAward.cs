/*
 * Carries a byte category and an int value, written in that order. The paired MuchAward_Re, type
 * 77, echoes both alongside the rewards granted.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	//充值探测奖励：犒赏
public class MuchAward : LANRAREL.IO.Protocol
{
	//protocol_type
	public const int PROTOCOL_TYPE = 76;

	/// <summary>
	/// As a byte, category ranges from 0 to 255 and travels through the byte overloads of marshal
	/// and unmarshal. Widening it to int would change the message layout.
	/// </summary>
	public byte category;	//档次
	public int value;         //充值金额，与档次相对应，1(1=10元档)

	//validate size: 512
	public MuchAward() : base(76, 512, 1)
	{
	}

	public override object Clone()
	{
		return new MuchAward{category = category, value = value};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(category);
		__os__.marshal(value);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		category = __os__.unmarshal_byte();
		value = __os__.unmarshal_int();

		return __os__;
	}

}
}
