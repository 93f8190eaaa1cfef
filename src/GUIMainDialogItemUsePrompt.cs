/*
 * Shows a confirmation dialog for using a batch of special items that grant cash, money or friend
 * points, with the total gained and one icon per item. Show takes a Cmd, builds one PromptIcon per
 * item, and RenderContent fills the labels and the list. The OK button calls Cmd.OnSubmit, which
 * commits the items through ItemMan in a coroutine, plays the award, card, item and level-up
 * displays, then pops the dialog through OnCancelClick. Cmd.IconShowGoing acts as a shared lock:
 * while it is true, OK and escape are ignored, and Hide clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

public class GUIMainDialogItemUsePrompt : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
	public class Cmd
	{
		public IEnumerable<DataItem> items;
		public PromptItemType promptType;

		public Cmd(PromptItemType promptType, IEnumerable<DataItem> items)
		{
			this.IconShowGoing = false;
			this.promptType = promptType;
			this.items = items;
		}

		/// <summary>
		/// True from submit until the commit is rejected or all result displays finish; the dialog
		/// reads it to block OK and escape during that time.
		/// </summary>
		public bool IconShowGoing
		{
			get;
			set;
		}

		public void OnSubmit(Action onFinish)
		{
			this.IconShowGoing = true;
			Dravonix.Unity.Co.Start(SubmitUseItem(onFinish));
		}

		public string Title
		{
			get
			{
				if (promptType == PromptItemType.PROMPT_CASH)
				{
					return Locale.L("mainmenu.dialog.item.use.prompt.title.cash");
				}
				else if (promptType == PromptItemType.PROMPT_MONEY)
				{
					return Locale.L("mainmenu.dialog.item.use.prompt.title.money");
				}
				else if (promptType == PromptItemType.PROMPT_FRIENDPOINT)
				{
					return Locale.L("mainmenu.dialog.item.use.prompt.title.friendpoint");
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Any type not listed falls back to the same sprite as PROMPT_CASH.
		/// </summary>
		public string GotIconSpriteName
		{
			get
			{
				if (promptType == PromptItemType.PROMPT_CASH)
				{
					return "MainMenu_sprite_a31";
				}
				else if (promptType == PromptItemType.PROMPT_MONEY)
				{
					return "common_sprite_a16";
				}
				else if (promptType == PromptItemType.PROMPT_FRIENDPOINT)
				{
					return "common_sprite_a114";
				}
				else
				{
					return "MainMenu_sprite_a31";
				}
			}
		}

		/// <summary>
		/// Sums count times special_item_value over items whose config is a ConfSpecialItem; other
		/// items add nothing, and an empty list gives 0. For example, 3 items worth 50 and 2 worth
		/// 100 give 150 + 200 = 350. It is recomputed on every read.
		/// </summary>
		public int GotNum
		{
			get
			{
				var caculateResult = 0;
				foreach (var item in items)
				{
					var specialConf = item.Conf as ConfSpecialItem;
					if (specialConf != null)
					{
						caculateResult += item.count * specialConf.special_item_value;
					}
				}
				return caculateResult;
			}
		}

		private IEnumerator SubmitUseItem(Action onFinish)
		{
			this.IconShowGoing = true; // 在出图标的过程中屏蔽按钮和返回键的动作

			// All four trackers are created before CommitUseItem, so anything they record when
			// constructed predates the item use.
			var ct = new TransferCardPackTracker();
			var it = new TransferItemPackTracker();
			var at = new AwardTracker();
			var lvlUp = new LevelUpTracker();

			var result = Bean<ItemMan>.Instance.CommitUseItem(items);
			yield return result.Wait();
			// On rejection the lock is released and onFinish is not called, so the dialog stays
			// open for another try.
			if (!result.Result.IsAccpeted)
			{
				this.IconShowGoing = false;
				yield break;
			}

			yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
			yield return ct.ShowNewCardsGot(string.Empty);
			yield return it.ShowNewItemsGot(string.Empty);

			// Level-up tracking stops only after the award, card and item displays have run, and
			// the level-up dialog is awaited before finishing.
			lvlUp.StopTrack();
			if (lvlUp.IsLevelUp)
			{
				yield return Bean<SceneMainMenu>.Instance.ShowDialogLevelUp(lvlUp).Wait();
			}


			// onFinish runs before the change broadcasts; when called from OnUse it pops this
			// dialog.
			if (onFinish != null)
			{
				onFinish();
			}

			// 所有模块都接到这个事件，就会刷新所有用到这个模块数据的UI。
			Dravonix.Bean<RoleMan>.Instance.BroadCastChangeEvent();
			Dravonix.Bean<ItemMan>.Instance.BroadCastChangeEvent();
			this.IconShowGoing = false; // 在所有出效果的操作刷新完毕后，在允许玩家进行下一个操作
		}
	}

	public class Result
	{
		public bool success;
	}

	/// <summary>
	/// List cell for one item: the icon comes from the item's ConfSpecialItem, the bottom label
	/// shows its count, and holding it shows a tip naming the reward type.
	/// </summary>
	private class PromptIcon : IUIListDataItem, IDisplayIcon
	{
		private readonly DataItem showItem;
		private readonly ConfSpecialItem conf;
		private readonly string commonAwardName;
		private readonly string commonAwardDesc;
		private readonly Cmd cmd;

		public PromptIcon(Cmd cmd, DataItem item)
		{
			this.showItem = item;
			this.cmd = cmd;
			this.conf = showItem.Conf as ConfSpecialItem;
			this.Icon = GetSystemIcon(this.cmd.promptType);
			this.commonAwardName = GetCommonAwardName(cmd.promptType);
			this.commonAwardDesc = GetCommonAwardDesc(cmd.promptType);
			this.BottomInfo = Locale.L("mainmenu.itemlist.count", item.count);
			this.CellType = CellType.CELL_TYPE_NULL;
		}

		private string GetSystemIcon(PromptItemType type)
		{
			if (this.conf == null)
			{
				return string.Empty;
			}
			return this.conf.icon;
		}
		private string GetCommonAwardName(PromptItemType type)
		{
			switch (type)
			{
				case PromptItemType.PROMPT_MONEY:
				{
					return Locale.L("mainmenu.icontip.money.name");
				}
				case PromptItemType.PROMPT_CASH:
				{
					return Locale.L("mainmenu.icontip.cash.name");
				}
				case PromptItemType.PROMPT_FRIENDPOINT:
				{
					return Locale.L("mainmenu.icontip.friendpoint.name");
				}
			}
			// Null here makes OnHoldHover skip the tip for an unlisted type.
			return null;
		}
		private string GetCommonAwardDesc(PromptItemType type)
		{
			switch (type)
			{
				case PromptItemType.PROMPT_MONEY:
				{
					return Locale.L("mainmenu.icontip.money.desc");
				}
				case PromptItemType.PROMPT_CASH:
				{
					return Locale.L("mainmenu.icontip.cash.desc");
				}
				case PromptItemType.PROMPT_FRIENDPOINT:
				{
					return Locale.L("mainmenu.icontip.friendpoint.desc");
				}
			}
			return null;
		}

		public void OnClick()
		{
			// implement IDisplayIcon
		}

		public bool OnHold()
		{
			return true;
		}

		/// <summary>
		/// Hover true shows the tip only when both name and description resolved; hover false
		/// always hides it. Returns true in both cases.
		/// </summary>
		public bool OnHoldHover(bool isHover)
		{
			if (isHover)
			{
				var count = showItem.count;
				if (commonAwardName != null
					&& commonAwardDesc != null)
				{
					Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(Icon, count, commonAwardName, commonAwardDesc), false, false);
				}
			}
			else
			{
				Bean<UITipMan>.Instance.HideIconTip();
			}
			return true;
		}

		public string Icon { get; private set; }

		public string CenterInfo { get; private set; }

		public string BottomInfo { get; private set; }

		public CardFlag CardFlag { get { return CardFlag.CARD_FLAG_NULL; } }

		public CardColor CardColor { get { return CardColor.CARD_COLOR_NULL; } }

		public int CardStar { get { return 0; } }

		public CellType CellType { get; private set; }

		public DisplayIconStatus Status
		{
			get
			{
				return DisplayIconStatus.ShowOldFrame;
			}
		}
	}

	/// <summary>
	/// Cast to int and written to UIStatus.CurrentStatus to choose the list layout.
	/// </summary>
	private enum ListStatus
	{
		ONE_ROW = 0,
		TWO_ROWS = 1,
	}
	
	public enum PromptItemType
	{
		PROMPT_CASH = 0,
		PROMPT_MONEY = 1,
		PROMPT_FRIENDPOINT = 2
	}

	public UILabel txtTip;
	public UIStatus status;
	public UISprite gotIcon;
	public UILabel gotNum;
	public Collider btnOK;
	public Collider btnCancel;
	public Collider cancelCollider;
	public GameObject list;
	public GameObject listBack;

	private bool started;
	private Cmd cmd;
	private UIStack stack;
	private UIList uiList;
	private UIListLayout uiListLayout;
	private List<IDisplayIcon> data;

	/// <summary>
	/// Guarded by started so Show can call it before Unity does, and initialisation happens only
	/// once.
	/// </summary>
	protected void Start()
	{
		if (started)
		{
			return;
		}
		started = true;

		this.uiList = list.GetComponentEx<UIList>();
		this.uiListLayout = list.GetComponentEx<UIListLayout>();

		this.InitEvents();
	}

	private void InitEvents()
	{
		btnCancel.ResetOnClick();
		btnOK.ResetOnClick();

		btnCancel.OnClick(OnCancelClick);
		btnOK.OnClick(OnUse);
	}


	/// <summary>
	/// While a submit is running the escape is consumed but ignored; otherwise it acts like Cancel.
	/// </summary>
	public bool OnEscape()
	{
		if (cmd != null && cmd.IconShowGoing)
		{
			return true;
		}
		OnCancelClick();
		return true;
	}


	protected void OnEnable()
	{
		RefreshCommonColliderClick();
	}

	protected void OnDisable()
	{
		Bean<UITipMan>.Instance.HideIconTip();
	}

	private void RefreshCommonColliderClick()
	{
		cancelCollider.ResetOnClick();
		cancelCollider.OnClick(OnCancelClick);
	}

	/// <summary>
	/// Pops with a Result whose success is left false; also used as the finish callback after a
	/// successful submit.
	/// </summary>
	private void OnCancelClick()
	{
		if (stack != null)
		{
			stack.PopAndReturn(new Result());
		}
	}

	/// <summary>
	/// Expects a Cmd; builds the icon data before rendering and registers for escape last.
	/// </summary>
	public void Show(object command, UIStack stack, object lastResult)
	{
		Start();

		this.cmd = command as Cmd;
		data = cmd.items.Select(o => (IDisplayIcon)new PromptIcon(cmd, o)).ToList();
		this.stack = stack;

		this.gameObject.SetActive (true);

		RenderContent ();

		Singleton<UIEscapeMan>.Instance.Push (this);
	}

	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.ItemUseReady);
		yield break;
	}

	public ICollection<Type> GetCommandTypes()
	{
		return new Type[] { typeof(Cmd) };
	}

	/// <summary>
	/// Clears the lock so a Cmd shown again is not left blocking OK and escape.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive (false);

		if (cmd != null)
		{
			cmd.IconShowGoing = false;
		}

		Singleton<UIEscapeMan>.Instance.Remove(this);
	}

	public object Command
	{
		get { return cmd; }
	}

	/// <summary>
	/// Ignores repeat presses while a submit is running; Cmd.OnSubmit sets the lock before starting
	/// the coroutine.
	/// </summary>
	public void OnUse()
	{
		if (cmd.IconShowGoing)
		{
			return;
		}
		cmd.OnSubmit(this.OnCancelClick);
	}

	private void RenderContent()
	{
		txtTip.SetTextEx(cmd.Title);
		gotIcon.SetSpriteNameEx(cmd.GotIconSpriteName);
		gotNum.SetTextEx(cmd.GotNum.ToString());

		// More than five icons switch to the two-row state, so exactly five still use one row. The
		// margin is recomputed in both cases.
		if (data.Count > 5)
		{
			status.CurrentStatus = (int)ListStatus.TWO_ROWS;

			uiListLayout.margin = MarginOfList();
		}
		else
		{
			status.CurrentStatus = (int)ListStatus.ONE_ROW;

			uiListLayout.margin = MarginOfList();
		}

		uiList.SetData (new ListProvider (data));
	}

	/// <summary>
	/// Margin of listBack relative to the first active UIRootFillWidth and its viewport; null when
	/// none is active.
	/// </summary>
	private Margin MarginOfList()
	{
		UIRootFillWidth uiRootFillWidth = NGUITools
			.FindActive<UIRootFillWidth>()
				.FirstOrDefault();
		if (uiRootFillWidth == null)
		{
			return null;
		}

		Transform parentRect = uiRootFillWidth.transform;
		Transform childRect = listBack.transform;
		return GameObjectUtil.GetMargin(parentRect, childRect, uiRootFillWidth.ViewportRect, null);
	}

}
