/*
 * A list row that shows one dungeon's icon, name and chapter, checks whether the player may enter
 * it, and reacts to taps. DataUpdate fills the row from an Item and stores the dungeon, the
 * callback and the start-check Result in fields. It also picks one of two UIStatus layouts.
 * OnClick later reads those same fields, so a tap acts on the state from the last DataUpdate, not
 * the current one.
 */
using Dravonix;
using Dravonix.Unity;
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class GUIDungeonLink : UIListItem
{
    /// <summary>
    /// The UIStatus layouts of a row: a boss that can still be fought, or a locked/cleared one.
    /// </summary>
    enum state
    {
        BOSS_STATUS_ALIVE,
        BOSS_STATUS_DEAD,
    }

    /// <summary>
    /// Payload that DataUpdate accepts; action runs on a successful tap, before the dungeon detail
    /// dialog opens.
    /// </summary>
    public class Item
    {
        public ConfDungeon confdungeon;
        public Action action;
    }
    
    public GameObject dungeonIcon;
    public UILabel dungeonName1;
    public UILabel dungeonName2;
    public UILabel chapterName1;
    public UILabel chapterName2;
    public UILabel dungeonStatus;
    public GameObject dungeonStatusBg;
    public Collider linkToMap;

    bool start = false;
    GUICardItemNormal uiDungeonIcon;
    GameObject mGo;
    ConfDungeon confdungeon;
    Action action;
    Result result;

    /// <summary>
    /// Guarded so it runs once; DataUpdate calls it first because binding can happen before Unity's
    /// own Start, and the cached icon component and mGo are needed there.
    /// </summary>
    public void Start()
    {
        if (start)
        {
            return;
        }
        start = true;
        uiDungeonIcon = dungeonIcon.GetComponentEx<GUICardItemNormal>();

        mGo = gameObject;
    }

    public override void DataUpdate(object item)
    {
        Start();
        // Starts from the DEAD layout so a null item or a reused row does not keep the previous
        // layout.
        UIStatus.SetStatus(mGo, (int)state.BOSS_STATUS_DEAD);

        if (item is Item)
        {
            dungeonStatusBg.SetActiveEx(true);
            Item it = item as Item;
            confdungeon = it.confdungeon;
			action = it.action;

			uiDungeonIcon.SetIcon(IconUtils
                .ToDisplayIconEx(confdungeon.icon, null, null, false, false, 6, CellType.CELL_TYPE_NULL, CardFlag.CARD_FLAG_NULL,
                                 IconUtils.ToCardColor(it.confdungeon.icon_cell_type), DisplayIconStatus.Normal, null, null, null));
            uiDungeonIcon.SetActiveEx(true);

            MapRegion region = Bean<MapMan>.Instance.GetRegionByDungeon(confdungeon.id);
            result = Bean<DungeonMan>.Instance.CanStart(confdungeon);

            if (region != null)
            {
                // Any result other than not-exist or not-accessible, Success included, is turned
                // into not-accessible when the region has an activity that is not open; block mode
                // skips this check.
                if (result == Result.Success || (result != Result.DungeonNotExist && result != Result.DungeonNotAccessible))
                {
                    ConfActivityDungeon activity = Bean<MapMan>.Instance.GetActivity(region.regionid);
                    if (activity != null && !Bean<UserMan>.Instance.IsInBlockMode && !activity.IsOpen()) //不在屏蔽模式下 
                    {
                        result = Result.DungeonNotAccessible;
                    }
                }
                // Only DungeonNotAccessible gets the locked layout; other failures such as
                // DungeonNeedHigherLevel still show the ALIVE layout and are reported on tap.
                if (result != Result.DungeonNotAccessible)
                {
                    dungeonName1.SetTextEx(confdungeon.Name);
                    // Example: a world region with regionIndex 2 passes 3 to the region label;
                    // non-world regions use the activity label instead.
                    chapterName1.SetTextEx((region.area.IsWorld ? Locale.L("mainmenu.cardlink.region", region.regionIndex + 1) : Locale.L("mainmenu.map.switch.activity")) + " - " + region.Conf.Name);
                    UIStatus.SetStatus(mGo, (int)state.BOSS_STATUS_ALIVE);
                    // start battle need enter_count
                    if (confdungeon.daily_enter_count > 0)
                    {
                        // Example: a limit of 5 with 5 entries today gives 0, shown as "0/5" with
                        // the 0 wrapped in red color tags; 3 entries gives "2/5".
                        int leftCount = confdungeon.daily_enter_count - Bean<DungeonMan>.Instance.GetDungeonTodayEnterCount(confdungeon.id);
                        dungeonStatus.SetTextEx((leftCount == 0 ? "[ff0000]" + leftCount.ToString() + "[-]" : leftCount.ToString())
                                                + "/" + confdungeon.daily_enter_count.ToString());
                    }
                    else
                    {
                        // A limit of zero or less means no daily count, so the badge is hidden.
                        dungeonStatusBg.SetActiveEx(false);
                        dungeonStatus.SetTextEx(string.Empty);
                    }
                }
                else
                {
                    dungeonName2.SetTextEx(confdungeon.Name);
                    chapterName2.SetTextEx((region.area.IsWorld ? Locale.L("mainmenu.cardlink.region", region.regionIndex + 1) : Locale.L("mainmenu.map.switch.activity")) + " - " + region.Conf.Name);
                    UIStatus.SetStatus(mGo, (int)state.BOSS_STATUS_DEAD);
                    dungeonStatus.SetTextEx(Locale.L("mainmenu.cardlink.unopened"));
                }
                
            }
            else
            {
                // With no region found, the row shows the locked layout and a fixed chapter text.
                dungeonName2.SetTextEx(confdungeon.Name);
                chapterName2.SetTextEx("MapRegion Not Found");
                UIStatus.SetStatus(mGo, (int)state.BOSS_STATUS_DEAD);
                dungeonStatus.SetTextEx(string.Empty);
            }
        }
		else if (item != null)
		{
			// Non-null items of any other type throw rather than being ignored.
			throw new NotImplementedException("GUIDungeonLink: item type " + item.GetType().Name);
		}
    }

    protected void OnClick()
    {
        if (result == Result.Success)
        {
            if(action != null){
                action();
            }
            if (confdungeon != null)
            {
                MapDungeon mapDun = Bean<MapMan>.Instance.GetMapDungeon(confdungeon.id);
                if (mapDun != null)
                {
					Bean<SceneMainMenu>.Instance.ShowDialogDungeonDetail(mapDun);
                }
            }
        }
		else if(result == Result.DungeonNeedHigherLevel && confdungeon != null)
		{
			// The level failure passes the required enter level so the message can show it.
			Bean<GameMan>.Instance.ShowMessageFail(result, confdungeon.enter_level.ToString());
		}
        else
        {
            Bean<GameMan>.Instance.ShowMessageFail(result);
        }
    }
}
