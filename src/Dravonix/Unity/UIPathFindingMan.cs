/*
 * Turns a task finish type or equipment source type, with its key, into UI navigation: opening a
 * shop purchase, a lottery, a dungeon's details, a region or activity map, the card bag or a
 * card-suite dialog, or a floating message. Unopened dungeons and locked regions get a message
 * instead of navigation, and unknown types do nothing.
 */
namespace Dravonix.Unity
{
    public class UIPathFindingMan : Singleton<UIPathFindingMan>
    {
        public void TryTaskPathShow(TaskFinishType type, int key, int value)
        {
            switch (type)
            {
                case TaskFinishType.TASK_FINISH_BUY_CASH_NUM:
                    // Cash and stamina purchases open only when the shop module is open; otherwise
                    // nothing is shown.
                    if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP))
                        CmdShop.BuyMoney();
                    break;
                case TaskFinishType.TASK_FINISH_BUY_SPRITE_NUM:
                    if (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_SHOP))
                        CmdShop.BuyRecoveryStamina();
                    break;
                case TaskFinishType.TASK_FINISH_CASH_LOTTERY_NUM:
                    Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUILottery.Cmd(), null);
                    break;
                case TaskFinishType.TASK_FINISH_FRIEND_LOTTERY_NUM:
                    // Same lottery screen, switched to the friendship lottery type.
                    Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUILottery.Cmd() { lotteryType = LotteryType.LotteryType_FriendShip }, null);
                    break;
                case TaskFinishType.TASK_FINISH_DUNGEON:
                case TaskFinishType.TASK_FINISH_DUNGEON_FULL_STAR:
                case TaskFinishType.TASK_FINISH_DUNGEON_NUM:
                    // For these three types key is the dungeon config id, also used to find its
                    // map dungeon.
                    ConfDungeon dungeonConf = Config.Get<ConfDungeon>(key, false);
                    if (dungeonConf != null)
                    {
                        if (!Bean<DungeonMan>.Instance.IsAccessible(dungeonConf))
                        {
                            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.task.dungeon.unopened"));
                            // return and break have the same effect here, since the switch ends
                            // the method.
                            return;
                        }
                        MapDungeon mapDungeon = Bean<MapMan>.Instance.GetMapDungeon(key);
                        // A missing map dungeon leaves the call with no effect.
                        if (mapDungeon != null)
                            Bean<SceneMainMenu>.Instance.TryNavigatorResetRegionMap(GUIMapCmdCreator.CreateMapCmdShowDungeonDetails(mapDungeon));
                    }
                    break;
                case TaskFinishType.TASK_FINISH_REGION_NUM:
                    // For region tasks key is the region id; a locked region only gets a message.
                    MapRegion region = Bean<MapMan>.Instance.GetRegion(key);
                    if (region != null)
                    {
                        if (Bean<MapMan>.Instance.GetRegionState(region.regionid) == MapRegionState.Locked)
                        {
                            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.task.region.unopened"));
                            return;
                        }
                        Bean<SceneMainMenu>.Instance.TryNavigatorResetGlobalMap(new GUIRegionMap.Cmd(region, 0, 0, null));
                    }
                    break;
                case TaskFinishType.TASK_FINISH_ACTIVITY_NUM:
                    // Only keys 0 to 4 open the activity map; others are ignored.
                    if (key > -1 && key < 5)
                        Bean<SceneMainMenu>.Instance.TryNavigatorResetActivityMap(new GUIMapCmdShowActivityRegions(key));
                    break;
                case TaskFinishType.TASK_FINISH_CARD_UPGRADE_NUM:
                    Bean<SceneMainMenu>.Instance.TryNavigatorResetCardBag();
                    break;
                case TaskFinishType.TASK_FINISH_CARD_SUITE_AND_STAR:
                    // Unlike the dungeon lookup, this passes true as the second argument.
                    ConfCardSuite cardSuiteconf = Config.Get<ConfCardSuite>(key, true);
                    if (cardSuiteconf != null)
                        Bean<SceneMainMenu>.Instance.ShowCardStoneLinkDialog(cardSuiteconf.GetBaseCardID(),0,0);
                    break;
                case TaskFinishType.TASK_FINISH_EXTEND_FRIEND_SLOT_NUM:
                    // This purchase is not gated on the shop module, unlike cash and stamina.
                    CmdShop.BuyFriendMaxSize();
                    break;
                default:
                    break;
            }
        }

        public void TryEquipPathShow(EquipPathType type, int key, int value)
        {
            switch (type)
            {
                // The first four sources only show a message saying where the equipment comes
                // from.
                case EquipPathType.EQUIP_FROM_VIP:
                    Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.from.vip"));
                    break;
                case EquipPathType.EQUIP_FROM_RANKING:
                    Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.from.ranking"));
                    break;
                case EquipPathType.EQUIP_FROM_FORGE:
                    Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.from.forge"));
                    break;
                case EquipPathType.EQUIP_FROM_LOTTERY:
                    Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.from.lottery"));
                    break;
                case EquipPathType.EQUIP_FROM_DUNGEON:
                    // Same dungeon check and navigation as the task dungeon case, with key as the
                    // dungeon config id.
                    ConfDungeon dungeonConf = Config.Get<ConfDungeon>(key, false);
                    if (dungeonConf != null)
                    {
                        if (!Bean<DungeonMan>.Instance.IsAccessible(dungeonConf))
                        {
                            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.task.dungeon.unopened"));
                            return;
                        }
                        MapDungeon mapDungeon = Bean<MapMan>.Instance.GetMapDungeon(key);
                        if (mapDungeon != null)
                            Bean<SceneMainMenu>.Instance.TryNavigatorResetRegionMap(GUIMapCmdCreator.CreateMapCmdShowDungeonDetails(mapDungeon));
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
