using System;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIRankingListItem : UIListItem
{
	//cache
	public UILabel rankLabel;
	public UISprite rankSprite;
	public GameObject icon;
	public UILabel lvLabel;
	public GameObject lvBg;
	public UILabel nameLabel;
	public UILabel measureLabel;

	//state
	bool isStarted = false;

	DataRankingItem dataRankItem;
	Action<DataRankingItem> action;

	GUICardItemNormal uiRoleIcon;

	//interface
	void Start()
	{
		if(isStarted)
		{
			return;
		}
		isStarted = true;

		uiRoleIcon = icon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);

		InitEvents();
	}

	void InitEvents()
	{

	}

	public override void DataUpdate(object item)
	{
		Start();

		var d = item as RankingItem;
		dataRankItem = d.item;
		action = d.action;

		RefreshRoleIcon();
		RefreshRoleLvAndNameLabel();
		RefreshRankLabel();
		RefreshMeasureLabel();
	}

	void RefreshRoleIcon()
	{
		uiRoleIcon.SetIcon(dataRankItem.RankingRoleIconCard().ToDisplayIconEx());
	}

	void RefreshRoleLvAndNameLabel()
	{
		lvLabel.SetTextEx(dataRankItem.roleLevel.ToString());
		nameLabel.SetTextEx(dataRankItem.roleName);
	}

	void RefreshRankLabel()
	{
		if(dataRankItem.rank == 1)
		{
			rankSprite.SetActiveEx(true);
			rankSprite.spriteName = "Ranking_sprite_a11";
			rankLabel.SetTextEx(string.Empty);
			lvBg.SetActiveEx(false);
		}
		else if(dataRankItem.rank == 2)
		{
			rankSprite.SetActiveEx(true);
			rankSprite.spriteName = "Ranking_sprite_a12";
			rankLabel.SetTextEx(string.Empty);
			lvBg.SetActiveEx(false);
		}
		else if(dataRankItem.rank == 3)
		{
			rankSprite.SetActiveEx(true);
			rankSprite.spriteName = "Ranking_sprite_a13";
			rankLabel.SetTextEx(string.Empty);
			lvBg.SetActiveEx(false);
		}
		else
		{
			rankSprite.SetActiveEx(false);
			rankLabel.SetTextEx(dataRankItem.rank.ToString());
			lvBg.SetActiveEx(dataRankItem.rank > Config.roleconst.ranking_normal_list_end);
		}
	}

	void RefreshMeasureLabel()
	{
		if(dataRankItem.type == ConfTopList.TopListType.TOP_LIST_COOK)
		{
			measureLabel.SetTextEx(Locale.L("mainmenu.ranking.measure.cook", new string[]{dataRankItem.value.ToString()}));
		}
		else if(dataRankItem.type == ConfTopList.TopListType.TOP_LIST_DAMAGE)
		{
			measureLabel.SetTextEx(Locale.L("mainmenu.ranking.measure.damage", new string[]{dataRankItem.value.ToString()}));
		}
		else
		{
			measureLabel.SetTextEx(string.Empty);
		}
	}

	public class RankingItem
	{
		public DataRankingItem item;
		public Action<DataRankingItem> action;
	}

	public void OnClick()
	{
		if(action != null)
		{
			action(dataRankItem);
		}
	}

	public void OnHoldHover(bool isHover)
	{
		if(action != null)
		{
			action(dataRankItem);
		}
	}
}
