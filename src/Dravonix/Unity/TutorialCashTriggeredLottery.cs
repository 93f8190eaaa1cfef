/*
 * Variant of TutorialLottery for the cash lottery. Its overrides make the flow point at the
 * ten-roll button and roll ten.
 */
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity {
    public class TutorialCashTriggeredLottery : TutorialLottery
    {
        public TutorialCashTriggeredLottery()
        { }

        public override bool Satisfy()
        {
            // Every condition must hold: the shop module is open, a cash roll is allowed, dungeon
            // 163 is cleared, and each lottery tutorial's trigger dungeon is cleared.
            if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP) == false ||
                Bean<LotteryMan>.Instance.CanRoll(LotteryType.LotteryType_Cash, true) != Result.Success)
            {
                return false;
            }

            if (!Bean<DungeonMan>.Instance.IsCleared(163))
                return false;

            // All returns true when no lottery tutorial is configured, which leaves the earlier
            // checks to decide.
            bool all_done = Config.tutorials.Values
                .Where(t => t.tutorial == TutorialType.TUTORIAL_TYPE_LOTTERY)
                .All(t => Bean<DungeonMan>.Instance.IsCleared(t.trigger_subject_id));

            return all_done;
        }

        protected override Transform RoleButton(GUILottery uiLottery)
        {
            return uiLottery.btnRollTen.transform;
        }

        protected override bool DoRoll(GUILottery uiLottery)
        {
            // Passes false to OnClickRollTen and hands its result back to the base flow.
            return uiLottery.OnClickRollTen(false);
        }
    }
}
