using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

public class GUIMarket : MonoBehaviour, IUIEscapeReceivor, IUIElem, IUITitle
{
	//cache
	public GameObject rootMarket;
	public UIList rootMarketList;
	public Collider btnRefresh;
	public UILabel timeLabel;
	public UILabel friendPointLabel;
	public UILabel medalLabel;

	//state
	public class Cmd
	{}

	bool started = false;
	Cmd cmd;
	GameData data;
	ActivityMan activityMan;
	bool needUpdate = false;
	int  refreshTick = 0;

	//interface
	//Init when first showed, so use the same routine as show

	void Awake()
	{
		Bean<ActivityMan>.Instance.OnActivityDataChange += OnMarketListDataChanged;
	}
	void OnDestroy()
	{
		Bean<ActivityMan>.Instance.OnActivityDataChange -= OnMarketListDataChanged;
	}
	void Start()
	{
		if(started)
		{
			return;
		}
		started = true;

		activityMan = Bean<ActivityMan>.Instance;
		data = Bean<GameData>.Instance;
		InitEvents();
	}

	void InitEvents()
	{
		UIEventUtils.ResetOnClick(btnRefresh);
		UIEventUtils.OnClick(btnRefresh, OnBtnRefresh);
	}

	protected void Update()
	{
		Start();

		if (needUpdate)
		{
			if (refreshTick < 60)
			{
				refreshTick++;
			}
			else
			{
				refreshTick = 0;
				if (!activityMan.ActivtyAwardGoing && activityMan.NeedRefreshMarketList) 
				{
					Co.Start(RefreshMarketListRoutine(true));
				}
			}
		}
	}

	public void Show(object command, UIStack stack, object lastResult)
	{
		Start();

		cmd = command as Cmd;

		Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;

		data.net.market.ForceRefreshNextTime();

		gameObject.SetActiveEx(true);
		Singleton<UIEscapeMan>.Instance.Push(this);
		OnMarketListDataChanged ();

		needUpdate = true;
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
		needUpdate = false;
		Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
		
		cmd = null;
		Singleton<UIEscapeMan>.Instance.Remove(this);
		gameObject.SetActiveEx(false);
	}

	public object Command { get { return cmd; } }
	public string Title { get { return Locale.L("mainmenu.market.name"); } }

	public bool OnEscape()
	{
		if(activityMan.ActivtyAwardGoing)
		{
			return true;
		}
		
		return false;
	}


	public void OnClickToBuy(DataMarketItem item)
	{
		if(activityMan.ActivtyAwardGoing)
		{
			return;
		}

		Co.Start (BuyMarketItemRoutine (item));
	}

	IEnumerator BuyMarketItemRoutine(DataMarketItem item)
	{
		if(!started)
		{
			yield break;
		}

		ConfMarket conf = item.Conf;
		if(conf == null)
		{
			yield break;
		}

		WaitResult<bool> result = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.market.buy.confirm", new string[]{conf.GetBuyCostLabel()}));
		yield return result.Wait();
		if(result.Result)
		{
			activityMan.ActivtyAwardGoing = true;

			TransferCardPackTracker ct = new TransferCardPackTracker ();
			TransferItemPackTracker it = new TransferItemPackTracker ();

			WaitResult<CommitResult> resultBuy = activityMan.CommitMarketBuy(item.SalePosition);
			yield return resultBuy.Wait();
			if(resultBuy.Result != null)
			{
				yield return ct.ShowNewCardsGot( string.Empty);
				yield return it.ShowNewItemsGot( string.Empty);

				Bean<CardMan>.Instance.BroadCastChangeEvent ();
				activityMan.NotifyActivityDataChange();
			}
			activityMan.ActivtyAwardGoing = false;
		}
		else
		{
			activityMan.ActivtyAwardGoing = false;
		}
	}

	void OnBtnRefresh()
	{
		if(activityMan.ActivtyAwardGoing)
		{
			return;
		}
		
		ConfVip conf = data.net.vip.CurrentVip;
		int total = conf.refresh_market_count;
		int current = data.net.market.today_refresh_market_count;
		if(current < total)
		{
			Co.Start(RefreshMarketListRoutine());
		}
		else
		{
			Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.market.refresh.max"));
		}
	}

	IEnumerator RefreshMarketListRoutine(bool normalRefresh = false)
	{
		if(!started)
		{
			yield break;
		}

		int todayCount = data.net.market.today_refresh_market_count;
		int cashCost = 0;
		if(todayCount < Config.shopconst.refresh_market_cash.Length)
		{
			cashCost = Config.shopconst.refresh_market_cash[todayCount];
		}
		else
		{
			cashCost = Config.shopconst.refresh_market_cash[Config.shopconst.refresh_market_cash.Length-1];
		}

		if(normalRefresh)
		{
			activityMan.ActivtyAwardGoing = true;
		}
		WaitResult<bool> result = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.market.refresh.confirm", new string[]{cashCost.ToString()}));
		yield return result.Wait();
		if(normalRefresh)
		{
			activityMan.ActivtyAwardGoing = false;
		}
		if(result.Result)
		{
			if(normalRefresh)
			{
				activityMan.ActivtyAwardGoing = true;
				yield return activityMan.CommitRequireMarketListData(normalRefresh).Wait();
				OnMarketListDataChanged();
				activityMan.ActivtyAwardGoing = false;
			}
			else
			{
				ConfVip curVip = data.net.vip.CurrentVip;
				if(curVip == null)
				{
					yield break;
				}

				if(data.net.market.today_refresh_market_count < curVip.refresh_market_count)
				{
					activityMan.ActivtyAwardGoing = true;
					yield return activityMan.CommitRequireMarketListData(normalRefresh).Wait();
					OnMarketListDataChanged();
					activityMan.ActivtyAwardGoing = false;
				}
				else
				{
					Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.market.refresh.full"));
				}
			}
		}
	}

	void OnMarketListDataChanged()
	{
		Start();
		RefreshContent();
	}

	void RefreshContent()
	{
		medalLabel.SetTextEx(data.net.role.medal.ToString());
		friendPointLabel.SetTextEx(data.net.role.friendpoint.ToString());
		timeLabel.SetTextEx(data.net.market.nextRefreshTime);
		
		rootMarket.SetActiveEx(true);
		rootMarketList.SetData(new ListProvider(data.net.market.All.Select (o => new GUIMarketItem.MarketItem (){ item = o, action = OnClickToBuy }).ToList()));
	}
}
