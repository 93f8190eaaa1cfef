/*
 * Renders one list row for a map region. DataUpdate receives a MapRegion, and SetRegion fills the
 * sprites, labels, new-count badge, activity effect and entry limit from that region's config.
 * Clicking asks DungeonMan whether the region can be started. It then opens the dungeon list in
 * the enclosing GUIMapList or shows the failure.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMapRegionListItem : UIListItem
{
    public MapRegion MapRegion { get; private set; }

    /*** -------------------------------
     *** 区域相关的图元
     *--------------------------------*/
    public UISprite background;
    public UISprite icon;
    public UILabel title;
    public UILabel desc;

    /*** -------------------------------
     *** 区域相关的新提示
     *--------------------------------*/
    public GUINewIndicator newIndicator;

    /*** -------------------------------
     *** 区域活动相关的图元
     *--------------------------------*/
    public GameObject activityEffect;

	/// <summary>
	/// 结点进入限制（与psp对应）
	/// </summary>
	public GameObject limit;

	public UILabel limitLabel;


    private bool isStarted = false;
    private GUIMapList uiMapList;
	private DungeonMan dungeonMan;

    /// <summary>
    /// DataUpdate also calls this, since the list can push data before Unity's Start; the flag
    /// keeps the lookups to a single pass.
    /// </summary>
    void Start()
    {
        if (isStarted)
            return;

        isStarted = true;

		dungeonMan = Bean<DungeonMan>.Instance;
        // Stays null when no parent has a GUIMapList, and then OnClick does nothing.
        uiMapList = NGUITools.FindInParents<GUIMapList>(this.gameObject);
    }

	/// <summary>
	/// 数据改变
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
    public override void DataUpdate(object item)
    {
        Start();

        // A null item is ignored; any other non-region type throws.
        if (item is MapRegion)
            SetRegion(item as MapRegion);
        else if (item != null)
            throw new System.NotImplementedException(
                string.Format("GUIMapRegionListItem: item type {0}",
                              item.GetType().Name));
    }

    private void SetRegion(MapRegion item)
    {
        // The region is stored before the refresh so that OnClick acts on the latest one.
        this.MapRegion = item;
        ConfRegion confRegion = item.Conf;
        RefreshBackground(confRegion);
        RefreshIcon(confRegion);
        RefreshTitle(confRegion);
        RefreshDesc(confRegion);
        RefreshNewIndicator(confRegion);
        RefreshActivityFlagShow(confRegion);
        RefreshRegionEnterLimit(confRegion);
    }


    private void RefreshBackground(ConfRegion confRegion)
    {
        background.SetSpriteNameEx(confRegion.background);
    }

    private void RefreshTitle(ConfRegion confRegion)
    {
        title.SetTextEx(confRegion.Name);
    }

    private void RefreshIcon(ConfRegion confRegion)
    {
        icon.SetSpriteNameEx(confRegion.icon);
    }

    private void RefreshDesc(ConfRegion confRegion)
    {
        desc.SetTextEx(confRegion.Desc);
    }

    private void RefreshNewIndicator(ConfRegion confRegion)
    {
        // The live region is found by config id and counted on its own; an unknown id shows 0.
        MapRegion region = Bean<MapMan>.Instance.GetRegion(confRegion.id);
        newIndicator.SetNum(region != null ? Bean<DungeonMan>.Instance.CountOfNewActivityDungeon(new MapRegion[] { region }) : 0);
    }

    private void RefreshActivityFlagShow(ConfRegion confRegion)
    {
        activityEffect.SetActiveEx(Bean<ActivityMan>.Instance.GetRegionUIFlag(confRegion.id) == MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW);
    }

	private void RefreshRegionEnterLimit(ConfRegion confRegion)
	{
		var maxFight = dungeonMan.GetRegionMaxFightCount(confRegion.id);
		var todayFought = dungeonMan.GetRegionTodayEnterCount(confRegion.id);
		// The limit block is hidden when maxFight is -1 or lower and shown otherwise.
		limit.SetActiveEx(maxFight > -1);

		// A maxFight of 0 shows the not-allowed text instead of counts.
		if (maxFight > 0)
		{
			if ((maxFight - todayFought) <= 0 && todayFought < maxFight)
			{
				limitLabel.SetTextEx(Locale.L("mainmenu.region.limitwarning", maxFight - todayFought, maxFight));	//今日剩余10次，还未开启该关卡
			}
            else
            {
                // Passes the remaining and maximum entries: with maxFight 10 and 3 entries today,
                // it passes 7 and 10.
                limitLabel.SetTextEx(Locale.L("mainmenu.region.limitnormal", maxFight - todayFought, maxFight));
            }
		}
		else
		{
			limitLabel.SetTextEx(Locale.L("mainmenu.region.limit.not.allow"));
		}
	}

    public void OnClick()
    {
        if (uiMapList != null && MapRegion != null)
        {
            // Each click checks entry again, and any result other than Success becomes a failure
            // message instead of opening the list.
            Result result = Bean<DungeonMan>.Instance.CanStart(MapRegion);
            if(result == Result.Success)
            {
                uiMapList.OpenDungeonList(MapRegion);
            }
            else
            {
                Bean<GameMan>.Instance.ShowMessageFail(result);
            }
        }
    }
}
