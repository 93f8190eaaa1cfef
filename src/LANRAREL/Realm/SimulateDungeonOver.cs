/*
 * Reports the end of a dungeon run under type 114. It carries the GDungeon, a fight id, a result
 * byte, a vector of team cards, a partner card, a status, bonus and cook values, a long damage, a
 * continue count and a long score. The constructor allocates dungeon, teammembers and partner,
 * which unmarshal passes to the stream and Clone copies through their own Clone. marshal and
 * unmarshal list the eleven fields in one fixed order, and the paired type is
 * SimulateDungeonOver_Re, type 115.
 */
using LitJson;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
public class SimulateDungeonOver : LANRAREL.IO.Protocol
{
	public const int PROTOCOL_TYPE = 114;

	public LANRAREL.Realm.Data.GDungeon dungeon;    // 副本
	public int fightid;           // 战斗ID（本地生成的随机数）
	public byte result;           // END_RESULT_FAILED 通关失败   END_RESULT_SUCCEED通关成功
	public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard> teammembers;  // lead + second
	public LANRAREL.Realm.Data.GCard partner;
	public int status;            // STATUS_DIVING(潜水) STATUS_COCHINEAL(打螨虫) STATUS_NORMAL(正常)
	public int bonus_money;       // 奖励修正
	public int cook;				// 烹饪系数
	public long damage;			// 伤害
	public int again;             // 续关数
	public long score;

	//validate size: 10240
	public SimulateDungeonOver() : base(114, 10240, 1)
	{
		dungeon = new LANRAREL.Realm.Data.GDungeon();
		teammembers = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>();
		partner = new LANRAREL.Realm.Data.GCard();
	}

	public override object Clone()
	{
		return new SimulateDungeonOver{dungeon = (LANRAREL.Realm.Data.GDungeon)dungeon.Clone(), fightid = fightid, result = result, teammembers = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>)teammembers.Clone(), partner = (LANRAREL.Realm.Data.GCard)partner.Clone(), status = status, bonus_money = bonus_money, cook = cook, damage = damage, again = again, score = score};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
	{
		__os__.marshal(dungeon);
		__os__.marshal(fightid);
		__os__.marshal(result);
		__os__.marshal(teammembers);
		__os__.marshal(partner);
		__os__.marshal(status);
		__os__.marshal(bonus_money);
		__os__.marshal(cook);
		__os__.marshal(damage);
		__os__.marshal(again);
		__os__.marshal(score);

		return __os__;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
	{
		// Reads follow marshal exactly: dungeon, int fightid, byte result, teammembers, partner,
		// three ints, long damage, int again, long score. Using an int read for damage or score
		// would shift every field after it.
		__os__.unmarshal(dungeon);
		fightid = __os__.unmarshal_int();
		result = __os__.unmarshal_byte();
		__os__.unmarshal(teammembers);
		__os__.unmarshal(partner);
		status = __os__.unmarshal_int();
		bonus_money = __os__.unmarshal_int();
		cook = __os__.unmarshal_int();
		damage = __os__.unmarshal_long();
		again = __os__.unmarshal_int();
		score = __os__.unmarshal_long();

		return __os__;
	}

}
}
