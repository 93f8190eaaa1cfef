using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

public class GUIRanking : MonoBehaviour, IUIElem, IUITitle
{
	public Collider btnRankCook;
	public Collider btnRankDamage;
	public GameObject rootRank;
	public UIList rootRankList;

	public GameObject myIcon;
	public UILabel myRankingLabel;
	public UISprite myRankingSprite;
	public UILabel myMeasureLabel;
	public UILabel medalLabel;

	[HasComponent(typeof(GUIRankingTip))] public GameObject rankingTip;

	//state
	public class Cmd
	{
		public ConfTopList.TopListType tabIndex = ConfTopList.TopListType.TOP_LIST_DAMAGE;
	}

	Dictionary<ConfTopList.TopListType, Collider> buttons = new Dictionary<ConfTopList.TopListType, Collider>();

	bool started = false;
	Cmd cmd;
	GameData data;

	GUICardItemNormal uiMyIcon;
	GUIRankingTip uiRankingTip;

	//interface
	//Init when first showed, so use the same routine as show

	void Awake()
	{
		Bean<RankMan>.Instance.OnTopListDataChange += OnTopListDataChanged;
	}
	void OnDestroy()
	{
		Bean<RankMan>.Instance.OnTopListDataChange -= OnTopListDataChanged;
	}
	void Start()
	{
		if(started)
		{
			return;
		}
		started = true;

		data = Bean<GameData>.Instance;

		uiMyIcon = myIcon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);
		uiRankingTip = rankingTip.GetComponentEx<GUIRankingTip>(ErrorBehaviour.LogError);
		uiRankingTip.InitHide();

		InitEvents();
	}

	void InitEvents()
	{
		UIEventUtils.ResetOnClick(btnRankCook);
		UIEventUtils.ResetOnClick(btnRankDamage);
		UIEventUtils.OnClick(btnRankCook, () => ShowTopListByCook(false));
		UIEventUtils.OnClick(btnRankDamage, () => ShowTopListByDamage(false));

		buttons[ConfTopList.TopListType.TOP_LIST_COOK] = btnRankCook;
		buttons[ConfTopList.TopListType.TOP_LIST_DAMAGE] = btnRankDamage;
	}

	public void Show(object command, UIStack stack, object lastResult)
	{
		Start();
		
		cmd = command as Cmd;

		gameObject.SetActiveEx(true);

		OnTopListDataChanged ();
	}

	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		yield break;
	}

	public ICollection<Type> GetCommandTypes()
	{
		return new Type[]
		{
			typeof(Cmd),
		};
	}

	public void Hide()
	{
		Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
		
		cmd = null;
		if(uiRankingTip)
		{
			uiRankingTip.HideTip();
		}
		gameObject.SetActiveEx(false);
	}

	public object Command { get { return cmd; } }
	public string Title { get { return Locale.L("mainmenu.ranking.name"); } }

	public void OnShowTip(DataRankingItem item)
	{
		uiRankingTip.ShowIconTip(item);
	}

	void OnTopListDataChanged()
	{
		if(cmd == null || data == null)
		{
			return;
		}
		RefreshContent();
	}

	void RefreshMyRankingInfo()
	{
		DataCard roleCard = Bean<TeamMan>.Instance.DefaultTeam.Leader;
		uiMyIcon.SetIcon((roleCard != null) ? roleCard.ToDisplayIconEx() : null);
		if(!TryRefreshMyRankInfo())
		{
			myRankingLabel.SetTextEx("-");
			myMeasureLabel.SetTextEx(Locale.L("mainmenu.ranking.myrank.none"));
			myRankingSprite.SetActiveEx(false);
		}
	}

	bool TryRefreshMyRankInfo()
	{
		bool gotMyRank = false;
		DataRankingItem item = data.net.ranking.GetMyRankInfo(cmd.tabIndex);
		if(item != null)
		{
			gotMyRank = true;

			if(item.rank == 1)
			{
				myRankingSprite.SetActiveEx(true);
				myRankingSprite.spriteName = "Ranking_sprite_a11";
				myRankingLabel.SetTextEx(string.Empty);
			}
			else if(item.rank == 2)
			{
				myRankingSprite.SetActiveEx(true);
				myRankingSprite.spriteName = "Ranking_sprite_a12";
				myRankingLabel.SetTextEx(string.Empty);
			}
			else if(item.rank == 3)
			{
				myRankingSprite.SetActiveEx(true);
				myRankingSprite.spriteName = "Ranking_sprite_a13";
				myRankingLabel.SetTextEx(string.Empty);
			}
			else
			{
				myRankingLabel.SetTextEx(item.rank.ToString());
				myRankingSprite.SetActiveEx(false);
			}
			myMeasureLabel.SetTextEx(Locale.L((cmd.tabIndex == ConfTopList.TopListType.TOP_LIST_COOK) ? "mainmenu.ranking.measure.cook" : "mainmenu.ranking.measure.damage", new string[]{item.value.ToString()}));
		}
		return gotMyRank;
	}

	void RefreshContent()
	{
		medalLabel.SetTextEx(data.net.role.medal.ToString());
		switch(cmd.tabIndex)
		{
		case ConfTopList.TopListType.TOP_LIST_COOK:
			ShowTopListByCook(true);
			break;
			
		case ConfTopList.TopListType.TOP_LIST_DAMAGE:
			ShowTopListByDamage(true);
			break;

		default:
			rootRank.SetActiveEx(false);
			break;
		}
	}

	void ShowTopListByCook(bool refreshWithoutCheckTabIndex = true)
	{
		if(!refreshWithoutCheckTabIndex && cmd.tabIndex == ConfTopList.TopListType.TOP_LIST_COOK)
		{
			return;
		}
		cmd.tabIndex = ConfTopList.TopListType.TOP_LIST_COOK;
		ActivateButtonAndInactivateElse(btnRankCook);

		rootRank.SetActiveEx(true);
		rootRankList.SetData(new ListProvider(data.net.ranking.CookRankList.Select (o => new GUIRankingListItem.RankingItem (){ item = o, action = OnShowTip }).ToList()));
		RefreshMyRankingInfo();
	}

	void ShowTopListByDamage(bool refreshWithoutCheckTabIndex = true)
	{
		if(!refreshWithoutCheckTabIndex && cmd.tabIndex == ConfTopList.TopListType.TOP_LIST_DAMAGE)
		{
			return;
		}
		cmd.tabIndex = ConfTopList.TopListType.TOP_LIST_DAMAGE;
		ActivateButtonAndInactivateElse(btnRankDamage);

		rootRank.SetActiveEx(true);
		rootRankList.SetData(new ListProvider(data.net.ranking.DamageRankList.Select (o => new GUIRankingListItem.RankingItem (){ item = o, action = OnShowTip }).ToList()));
		RefreshMyRankingInfo();
	}

	IEnumerable<Collider> Buttons()
	{
		return buttons.Values;
	}

	void ActivateButtonAndInactivateElse(Collider activeButton)
	{

		foreach(Collider button in Buttons())
		{
			if(button == activeButton)
			{
				ActiveButton(button);
			}
			else
			{
				InactiveButton(button);
			}
		}
	}

	void ActiveButton(Collider btn)
	{
		UIStatus status = btn.gameObject.GetComponent<UIStatus>();
		if(status)
		{
			status.CurrentStatus = UIButtonStatus.Pressed;
		}
	}

	void InactiveButton(Collider btn)
	{
		UIStatus status = btn.gameObject.GetComponent<UIStatus>();
		if(status)
		{
			status.CurrentStatus = UIButtonStatus.Normal;
		}
	}
}
