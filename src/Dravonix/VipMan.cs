/*
 * Checks whether a VIP level reward may be claimed, adds VIP experience and claims rewards from
 * the server. CommitVipAward sends the claim with local changes synced. RecvVipAward grants the
 * rewards, stores the claimed level, saves, and notifies both role and VIP listeners.
 */
using System;

namespace Dravonix
{
    public class VipMan : Bean<VipMan>
    {
        /// <summary>
        /// On the init.
        /// </summary>
        public override void OnInit()
        {
            this.data = Bean<GameData>.Instance;
            this.net = Bean<NetworkMan>.Instance;
            this.roleMan = Bean<RoleMan>.Instance;
        }

        /// <summary>
        /// Cans the got vip award.
        /// </summary>
        /// <returns><c>true</c>, if got vip award was caned, <c>false</c> otherwise.</returns>
        /// <param name="lv">Vip lv.</param>
        public Result CanGotVipAward(int lv)
        {
            // The level check runs first: with VipLevel 3, asking for level 5 returns
            // VipAward_NeddCharge. With vip_gain_level 4, asking for level 3 returns
            // VipAward_GotIt.
            if (this.data.net.vip.VipLevel < lv)
            {
                return Result.VipAward_NeddCharge;
            }

            if (this.data.net.vip.vip_gain_level > lv)
            {
                return Result.VipAward_GotIt;
            }

            return Result.Success;
        }

        public void AddVipExp(int vip_exp)
        {
            // Passes the new total rather than the increment: vip_exp 120 plus 30 refreshes with
            // 150.
            this.data.net.vip.RefreshVipExp(vip_exp + this.data.net.vip.vip_exp);
        }

        public void NotifyVipDataChange()
        {
            if (OnVipDataChange != null)
            {
                OnVipDataChange();
            }
        }

        public bool HasReachedVipMaxLevel()
        {
            return data.net.vip.VipLevel >= data.net.vip.VipMaxLevel;
        }

        /// <summary>
        /// Commits the vip award.
        /// </summary>
        /// <returns>The vip award.</returns>
        /// <param name="lv">Vip lv.</param>
        public WaitResult<CommitResult> CommitVipAward(int lv)
        {
            return this.net.CommitWithLocalChangeAndSync<TaskVipAward.Result>(new TaskVipAward(lv), this.RecvVipAward, null);
        }

        /// <summary>
        /// Recvs the vip award.
        /// </summary>
        /// <param name="re">Re.</param>
        private void RecvVipAward(TaskVipAward.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");

            this.roleMan.AddCash(re.cash);
            this.roleMan.AddFriendPoint(re.friendpoint);
            this.roleMan.AddMoney(re.money);
            foreach (DataCard card in re.cards)
            {
                Bean<CardMan>.Instance.AddCardAsNew(card);
            }

            foreach (DataItem item in re.items)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(item.id, item.count);
            }

            // The claimed level comes from the server reply and is stored before RefreshAwardType,
            // so award states are recomputed against it.
            this.data.net.vip.vip_gain_level = re.vipLevel;
            this.data.net.vip.RefreshAwardType();
            Bean<UserMan>.Instance.WriteData();
            this.roleMan.BroadCastChangeEvent();
            this.NotifyVipDataChange();
        }

        GameData data;
        NetworkMan net;
        RoleMan roleMan;

        [LeakCheck]
        public Action OnVipDataChange;
    }
}
