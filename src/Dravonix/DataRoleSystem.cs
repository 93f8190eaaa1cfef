/*
 * Holds the player profile: currencies, level and experience, limits read from the ConfRoleLevel
 * entry for the current level, and stamina (sp). last_sp_update marks the last counted recovery
 * and is 0 while sp is full. One sp is recovered per sp_recover_span_second, and AddSp,
 * SpRecoverByTime and FillSp all keep that rule. CaclulateAddExp computes a level-up without
 * changing any field.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
	/**
	 * 玩家信息
	 **/
	[Serializable]
	public class DataRoleSystem
	{
		public long id;
		public GameStep game_step;
		public string name;
		public int level;
		public int exp;
		public int cash;
		public int cashStatus;
		public int chargedCash;
		public int money;
		public int friendpoint;
		public int sp;				// 体力
		public int medal; //勋章
		public int friend_max_by_cash; //献金额外增加的好友上限
		public int init_cardId;

		/// <summary>
		/// Added directly to sp_recover_span_second, so both use the same time unit. 0 means no
		/// recovery is pending.
		/// </summary>
		[CTime]
		public long last_sp_update;	// SP回复时间	

		public ConfRoleLevel LevelConf
		{
			get { return Config.Get<ConfRoleLevel>(level, true); }
		}

		/** 	当前等级体力上限	**/
		public int SpMax		
		{
			get { ConfRoleLevel c = LevelConf; return c != null ? c.sp_max : 0; }
		}

		/** 	当前等级经验上限	**/
		public int ExpMax		
		{
			get { ConfRoleLevel c = LevelConf; return c != null ? c.exp_max : 0; }
		}

		public int CostMax 
		{ 
			get { return 0;}
		}

		/** 	等级上限	**/
		public int LevelMax	
		{
			get { 
				// 玩家的等级可能超过配置表配置的等级 | 根据等级的配置表找出最大的等级信息
				int max = 0;
				// Scans every configured level for the highest one, since the player's level may
				// exceed the table; returns 0 when none exist.
				foreach(ConfRoleLevel lv in Config.rolelevels.Values)
				{
					if(lv.level > max)
					{
						max = lv.level;
					}
				}
				return max; 
			}  
		}

		// 等级提升固定增加的好友数量 | 
		public int FriendMaxBase	
		{
			// Calls LevelConf twice, and each call repeats the config lookup.
			get { return LevelConf == null ? 0 : LevelConf.friend_max_base; }
		}
			
		// 提升好友上限 = 基础增加好友上限 + 额外增加的好友上限(来源于:献金)
		// 额外增加只包括: 献金
		// 不包括: spline
		public int FriendMax		
		{
			get { return FriendMaxBase + friend_max_by_cash; }
		}

		/** 	下次恢复一点体力的时间点	**/
		public long SpNextRecoverTime	
		{
			get { return last_sp_update + Config.roleconst.sp_recover_span_second; }
		}

		/** 	体力已满	**/
		public bool IsSpFull	
		{
			get { return sp >= SpMax; }
		}

		/**
		 * 地下城挑战失败, 是否会返还体力
		 **/
		public bool IsFullRefondSpOnDungeonFail
		{
			get { return level <= Config.roleconst.full_refond_sp_on_dungeon_fail_lessequal_level; }
		}

		/** 	获取等待体力恢复的时间	**/
		public TimeSpan SpNextRecoverSpan	
		{
			// Zero when full; otherwise the gap between the next recovery point and TimeMan's
			// current time.
			get { return IsSpFull ? TimeSpan.Zero : TimeUtil.Span(SpNextRecoverTime, Bean<TimeMan>.Instance.CurTime()); }
		}

		/** 	获取体力完全恢复的时间	**/
		public DateTime SpFullRecoverTime	
		{
			get {
				if (IsSpFull)
				{
					return DateTime.Now;
				}
				// Counts the points still missing after the next one. Example: SpMax 50, sp 47,
				// span 300 gives the next-point wait plus 2 × 300 s. The base is DateTime.Now, not
				// TimeMan time.
				int missCount = SpMax - sp - 1;
				return DateTime.Now + SpNextRecoverSpan + TimeSpan.FromSeconds(missCount * Config.roleconst.sp_recover_span_second);
			}
		}
		
		// 得到当前玩家所有级别换算的总的经验
		public int TotalExp
		{
			get
			{
				int totalExp = 0;
				// Sums exp_max for levels 1 to level-1, then adds the current exp. Example: at
				// level 3 this is exp_max(1) + exp_max(2) + exp.
				for (int i = 1; i < level; i++)
				{
					ConfRoleLevel conf = Config.Get<ConfRoleLevel>(i, true);
					totalExp += conf.exp_max;
				}
				totalExp += exp;	// 加上当前经验
				return totalExp;
			}
		}

		/*
		 * 玩家经验增涨
		 */
		public void CaclulateAddExp(int expAdd, out int newLevel, out int newExp, out bool isNewLevel)
		{
      		// Carries overflow experience across levels until it falls below a level's exp_max,
      		// max_level is reached, or a level has no config. Example: level 1, exp 80, add 50,
      		// exp_max(1) = 100 gives level 2 with 30, if exp_max(2) > 30. At max_level the
      		// leftover exp is kept uncapped.
      		newLevel = level;
			newExp = exp + expAdd;
			while (newLevel < Config.roleconst.max_level)
			{
				var lv = Config.Get<ConfRoleLevel>(newLevel, true);
				if (lv == null)
				{
					break;
				}

				if (lv.exp_max > newExp)
					break;

				newExp -= lv.exp_max;
				newLevel++;
			}
			isNewLevel = !(newLevel == level);
		}

		public int CalculateSpRecover(long curTime)
		{
			// No recovery while full, or while the clock is behind the last update.
			if (IsSpFull || curTime < last_sp_update)
				return 0;

			long timeStaminaRecover = curTime - last_sp_update;
			if (timeStaminaRecover > 0)
			{
				long maxStaminaRecover = SpMax - sp;
				// Integer division drops a partial interval, and the result is capped at SpMax -
				// sp. Example: 650 s elapsed with a 300 s span gives 2.
				long recoverUnits = timeStaminaRecover / Config.roleconst.sp_recover_span_second;
				return (int) Math.Min(recoverUnits, maxStaminaRecover);
			}
			return 0;
		}

		public void AddSp(int spInc, long curTime)
		{
			// Spending from full starts the recovery clock at curTime, but only when the result
			// drops below SpMax.
			if (IsSpFull && spInc < 0 && sp + spInc < SpMax)
			{
				last_sp_update = curTime;
			}

			// Floored at 0 but not capped, so a gain can push sp above SpMax.
			sp = Math.Max(sp + spInc, 0);
			if (IsSpFull)
			{
				last_sp_update = 0;
			}
		}

		public void SpRecoverByTime(long curTime)
		{
			if (!IsSpFull)
			{
				int recoverUnits = CalculateSpRecover(curTime);
				// Advances the timestamp only by the whole intervals used, so the remainder
				// carries over. Example: 650 s elapsed with a 300 s span adds 600 and keeps 50 s
				// toward the next point.
				long timeRecover = recoverUnits * Config.roleconst.sp_recover_span_second;
				sp = MathUtil.Clamp(sp + recoverUnits, 0, SpMax);
				if (IsSpFull)
				{
					last_sp_update = 0;
				}
				else 
				{
					last_sp_update += timeRecover;
				}
			}
		}

		public void FillSp()
		{
			sp = SpMax;
			last_sp_update = 0;
		}

		/// <summary>
		/// Delegates to LotteryMan and uses no role data.
		/// </summary>
		public int TotalCountOfNew() { return Bean<LotteryMan>.Instance.GetSumRoll(); }

		public int GetBuyMoneyCash()
		{
			// The purchase config is keyed by player level; returns 0 when no entry exists.
			ConfPurchaseMoney conf = Config.Get<ConfPurchaseMoney>(level, true);
			if (conf == null)
			{
				return 0;
			}
			return conf.money;
		}
	}
}
