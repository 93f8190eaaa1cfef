/*
 * Drives a battle-team preparation screen where the player fills team slots from a card list,
 * picks a fight partner from a second list, and then enters a dungeon. Show builds or reuses the
 * Cmd state, restricts slots by role level and opens on one of the two lists. The lists are
 * swapped by coroutines tracked through one breaker, so a new swap cancels the one in progress.
 * Team and partner changes go through OnTeamChanged or OnFriendChanged, which rebuild the fight
 * team and redraw the icons, the models and the enter button.
 */
using System.Collections.Generic;
using System.Linq;
using Dravonix.Unity;
using UnityEngine;
using Dravonix;
using Dravonix.UI;
using Color = UnityEngine.Color;

public class GUIBattleTeam : MonoBehaviour, IUIElem
{
    /// <summary>
    /// Per-visit state that the UI stack keeps between pushes and pops: the dungeon, an editable
    /// team, the chosen partner and the two list commands. Equality compares only dungeon and
    /// partner, so two commands with different teams can still be equal.
    /// </summary>
    public class Cmd : IUIElemCmd
    {
        public readonly MapDungeon dungeon;
        public DataRoleTeam team;
        public DataFriend partner;
        public CmdSelectTeamMember cardlistCmd;
        public CmdSelectFightPartner partnerListCmd;

        public Cmd(MapDungeon dungeon)
        {
            this.dungeon = dungeon;
        }

        protected bool Equals(Cmd other)
        {
            return Equals(dungeon, other.dungeon) && Equals(partner, other.partner);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Cmd) obj);
        }

        /// <summary>
        /// Mixes the same two fields that Equals compares, using the multiplier 397; unchecked lets
        /// the multiplication wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((dungeon != null ? dungeon.GetHashCode() : 0)*397) ^ (partner != null ? partner.GetHashCode() : 0);
            }
        }

        public void PushToStack()
        {
        }

        public void PopFromStack()
        {
        }

        /// <summary>
        /// The main menu's top and bottom bars are hidden while this screen is active and restored
        /// by OnInactive.
        /// </summary>
        public void OnActive()
        {
            Bean<SceneMainMenu>.Instance.HideTopAndBottom();
        }

        public void OnInactive()
        {
            Bean<SceneMainMenu>.Instance.ShowTopAndBottom();
        }

        /// <summary>
        /// Returns true unconditionally; nothing is checked before the command is popped.
        /// </summary>
        public bool SaveBeforePopFromStack()
        {
            return true;
        }

        public void SetPartner(DataFriend partner)
        {
            this.partner = partner;
        }
    }

    public GameObject teamViewRoot;
    public GameObject cardList;
    public GameObject partnerList;
    public GameObject partnerPanel;
    public GameObject partnerLock;
    public UIStretch outerBack;
    public UIStretch innerBack;
    public Collider btnBack;
    public Collider btnEnter;
    public GameObject btnEnterEffect;
    public GameObject[] icoMembers;
    public UISprite[] slots;
    public UILabel[] slotOpenTip;

    public int listCols;
    public Margin listMargin;
    public Margin listPadding;
    public Margin itemMargin;

    public GameObject tutorialBounds;

    /// <summary>
    /// Status indices for partnerLock: 0 when a dungeon-configured partner has taken the friend
    /// slot, 1 when the slot is disabled.
    /// </summary>
    private const int REPLACED_LOCK = 0;
    private const int DISABLED_LOCK = 1;
    private bool started;
    private Cmd cmd;
    private DataFightTeam battleTeam;
    private bool isCardListVisible;
    private bool isPartnerReplaced;
    /// <summary>
    /// One breaker per slot index, so a new move animation on a slot cancels the previous one on
    /// that same slot.
    /// </summary>
    private readonly Dictionary<int, Co.Breaker> moveTeamIconBreakers = new Dictionary<int, Co.Breaker>();
    /// <summary>
    /// Has one entry per icon, partner included. RestrictTeamSlots fills it, and the same array is
    /// handed to CmdSelectTeamMember.
    /// </summary>
    private bool[] isSlotOpen;
    /// <summary>
    /// Breaker of the list-switch coroutine that is currently running; SetTeamCardAnim also breaks
    /// it.
    /// </summary>
    private Co.Breaker switchCardListBreaker;
    private GUICardItemBag[] uiMemberIcons;
    private GUICardItemBag uiPartnerIcon;
    private GUITeamMonsterView uiTeamMonsterView;
    private GUICardList uiCardList;
    private Camera nguiCamera;
    private UIRootFillWidth root;
    private UIList uiPartnerList;
    private UIListLayout uiPartnerListLayout;

    /// <summary>
    /// Show calls Start directly, and Unity can call it as well. The started flag keeps the click
    /// handlers from being registered twice.
    /// </summary>
    protected void Start()
    {
        if (started)
        {
            return;
        }
        started = true;

        btnBack.OnClick(OnBack);
        btnEnter.OnClick(OnEnter);

        nguiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        // The last icoMembers entry is the partner icon. With 4 icons, indices 0 to 2 become
        // member icons and index 3 is the partner.
        uiMemberIcons = new GUICardItemBag[icoMembers.Length - 1];
        isSlotOpen = new bool[icoMembers.Length];
        for (var i = 0; i < icoMembers.Length - 1; i++)
        {
            uiMemberIcons[i] = icoMembers[i].GetComponentEx<GUICardItemBag>();
            Global.Assert(uiMemberIcons[i] != null);
            // Copies the loop variable so each click handler keeps its own slot index instead of
            // the final value of i.
            var localIndex = i;
            uiMemberIcons[i].OnClick(() => OnClickCard(localIndex));
        }

        uiPartnerIcon = icoMembers[icoMembers.Length - 1].GetComponentEx<GUICardItemBag>();
        Global.Assert(uiPartnerIcon != null);
        uiPartnerIcon.OnClick(OnClickPartnerCard);

        uiTeamMonsterView = teamViewRoot.GetComponentEx<GUITeamMonsterView>();

        uiCardList = cardList.GetComponentEx<GUICardList>();

        // May be null; Update then returns without resizing anything.
        root = NGUITools.FindActive<UIRootFillWidth>().FirstOrDefault();

        uiPartnerList = partnerList.GetComponentEx<UIList>();
        uiPartnerListLayout = partnerList.GetComponentEx<UIListLayout>();

        tutorialBounds.SetActiveEx(false);
        btnEnterEffect.SetActiveEx(false);
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();

        // Expects a Cmd, the only type GetCommandTypes advertises; the lines below dereference it
        // without a check.
        cmd = command as Cmd;

        gameObject.SetActive(true);
        teamViewRoot.SetActive(true);

        // Runs only on the first show of a Cmd. The team comes from the dungeon's team_id, or from
        // the default team when none exists, and the clone's id is then forced to the dungeon's
        // team_id.
        if (cmd.team == null)
        {
            var t = Bean<TeamMan>.Instance.GetTeam(cmd.dungeon.Dungeon.team_id);
            if (t == null)
            {
                t = Bean<TeamMan>.Instance.DefaultTeam;
            }
            cmd.team = t.Clone();
            cmd.team.id = cmd.dungeon.Dungeon.team_id;
        }

        // Runs on every show, so members in slots that are still locked are cleared. isSlotOpen is
        // also refreshed before the card-list command is created with it.
        RestrictTeamSlots(cmd.team);

        // When returning from another screen with a DataFriend result, that friend becomes the
        // partner.
        if (lastResult is DataFriend)
        {
            cmd.partner = lastResult as DataFriend;
        }

        if (cmd.cardlistCmd == null)
        {
            cmd.cardlistCmd = new CmdSelectTeamMember(this, cmd.team, isSlotOpen);
        }
        // The listener is added on every show and removed in Hide, so a reused cardlistCmd never
        // holds more than one copy.
        cmd.cardlistCmd.AddDataItemChangedListener(OnTeamChanged);

        // Must run before IsPartnerEnabled is read below, because that property depends on
        // isPartnerReplaced.
        isPartnerReplaced = ReplacePartnerIfNeed();
        RefreshPartnerList();

        uiCardList.ShowAsComponent(cmd.cardlistCmd, new GUICardList.Layout
        {
            margin = listMargin,
            padding = listPadding,
            itemMargin = itemMargin,
            cols = listCols,
        }, false);
        partnerPanel.transform.localPosition = Vector3.zero;
        uiPartnerListLayout.margin = listMargin;
        // Opens directly on the partner list only when the team is already complete and the
        // partner slot is usable. Both branches pass immediate=true, so no fly animation plays.
        if (IsTeamReady && IsPartnerEnabled)
        {
            ShowPartnerList(true);
        }
        else
        {
            ShowCardList(true);
        }

        partnerLock.SetActiveEx(!IsPartnerEnabled);
        UIStatus.SetStatus(partnerLock, isPartnerReplaced ? REPLACED_LOCK : DISABLED_LOCK);

        OnTeamChanged();
    }

    /// <summary>
    /// Stretches both backgrounds each frame from outerBack's top down to the viewport bottom.
    /// Example: viewport top 500 and height 1000 with outerBack at local y 300 gives leading 200,
    /// so outer height is 0.8; with listMargin.bottom 50, inner height is 0.75.
    /// </summary>
    protected void Update()
    {
        if (root == null || outerBack == null || innerBack == null)
        {
            return;
        }

        var localpos = root.transform.InverseTransformPoint(outerBack.transform.position);
        var leading = root.ViewportRect.top - localpos.y;
        outerBack.relativeSize.y = 1f - leading/root.ViewportRect.height;
        innerBack.relativeSize.y = 1f - (listMargin.bottom + leading)/root.ViewportRect.height;
    }

    /// <summary>
    /// Only resets the card list's animation state and fires tutorial hooks; it yields nothing
    /// itself. The select-partner trigger fires only on a push, not when the screen is returned to
    /// by a pop.
    /// </summary>
    public System.Collections.IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        if (anim == UIElemAnimation.ShowPushStack || anim == UIElemAnimation.ShowPopStack)
        {
            GUIAnimationComponent.Reset(cardList);
            if (anim == UIElemAnimation.ShowPushStack)
            {
                Bean<TutorialMan>.Instance.TriggerSelectPartner(cmd.dungeon.dungeonid);
            }
            Co.Start(NotifyTutorial());
        }
        yield break;
    }

    /// <summary>
    /// Waits one frame (yield return null) before reporting the FightReady checkpoint.
    /// </summary>
    private System.Collections.IEnumerator NotifyTutorial()
    {
        yield return null;
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.FightReady);
    }

    public ICollection<System.Type> GetCommandTypes()
    {
        return new[] {typeof (Cmd)};
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        teamViewRoot.SetActive(false);
        if (uiCardList != null)
        {
            uiCardList.Hide();
        }
        if (cmd != null && cmd.cardlistCmd != null)
        {
            cmd.cardlistCmd.RemoveDataItemChangedListener(OnTeamChanged);
        }
    }

    /// <summary>
    /// Before returning, copies the command currently held by uiCardList back into cmd.cardlistCmd,
    /// so the saved Cmd carries the list's latest command.
    /// </summary>
    public object Command
    {
        get
        {
            if (cmd != null && uiCardList != null)
            {
                cmd.cardlistCmd = uiCardList.Command as CmdSelectTeamMember;
            }
            return cmd;
        }
    }

    #region interface

    /// <summary>
    /// Yields the member icons in slot order, then the partner icon, matching the order of
    /// icoMembers.
    /// </summary>
    public IEnumerable<Transform> TransOfModels()
    {
        foreach (var icon in uiMemberIcons)
        {
            yield return icon.transform;
        }
        yield return uiPartnerIcon.transform;
    }

    public Transform TransOfPartner()
    {
        return uiPartnerIcon.transform;
    }

    public UIList GetPartnerList()
    {
        return uiPartnerList;
    }

    public bool IsCardListVisible()
    {
        return isCardListVisible;
    }

    /// <summary>
    /// Cancels any move already running on this slot, starts a new one and stores its breaker. It
    /// then refreshes at once, so the team data view updates without waiting for the animation.
    /// </summary>
    public void SetTeamCard(int index, bool isClear, Vector3 worldpos)
    {
        if (moveTeamIconBreakers.ContainsKey(index))
        {
            moveTeamIconBreakers[index].Break();
        }

        Co.Breaker breaker;
        Co.Start(SetTeamCardAnim(index, isClear, worldpos), out breaker);
        moveTeamIconBreakers[index] = breaker;

        OnTeamChanged();
    }

    public void EnterDungeon()
    {
        OnEnter();
    }
    #endregion

    /// <summary>
    /// Example: open_levels {1,1,10,20} at role level 12 clears slot 3 if it is occupied and gives
    /// isSlotOpen {true,true,true,false}. Block mode, a missing config, or a slot index past the
    /// array's end all leave the slot open.
    /// </summary>
    private void RestrictTeamSlots(DataRoleTeam team)
    {
        var openLevel = Config.Get<ConfTeamSlotOpenLevel>(cmd.dungeon.dungeonid, false);

        if (openLevel != null)
        {
            for (var i = 0; i < openLevel.open_levels.Length; i++)
            {
                if (openLevel.open_levels[i] > Bean<RoleMan>.Instance.GetLevel() && team.IsNotEmpty(i))
                {
                    team.SetMember(i, 0);
                }
            }
        }

        for (var i = 0; i < isSlotOpen.Length; i++)
        {
            isSlotOpen[i] = Bean<UserMan>.Instance.IsInBlockMode || openLevel == null || (i >= openLevel.open_levels.Length ||
                            openLevel.open_levels[i] <= Bean<RoleMan>.Instance.GetLevel());
            // Open slots get an empty tip; locked slots show the level they need.
            slotOpenTip[i].SetTextEx(isSlotOpen[i] ? string.Empty : Locale.L("mainmenu.battle" + "team.openlevel", openLevel.open_levels[i]));
        }
    }

    /// <summary>
    /// Member icons turn transparent while the partner list is shown. The partner icon turns
    /// transparent while the card list is shown and the partner is enabled, and it is cleared when
    /// there is no partner.
    /// </summary>
    private void UpdateTeamCards()
    {
        for (var i = 0; i < uiMemberIcons.Length; i++)
        {
            uiMemberIcons[i].SetIcon(GetDisplayIcon(cmd.team.Member(i), !isCardListVisible));
        }
        uiPartnerIcon.SetIcon(cmd.partner != null ? GetDisplayIcon(cmd.partner.main_card, isCardListVisible && IsPartnerEnabled) : null);
    }

    private void OnTeamChanged()
    {
        battleTeam = CreateFightTeamCards();
        RenderContent();
    }

    /// <summary>
    /// Same rebuild as OnTeamChanged, but asks ShowTeamModels to refresh the friend model as well.
    /// </summary>
    private void OnFriendChanged()
    {
        battleTeam = CreateFightTeamCards();
        RenderContent(true);
    }

    private void OnBack()
    {
        Bean<SceneMainMenu>.Instance.NavigatorReturn();
    }

    /// <summary>
    /// Checks run in order. An unready team switches to the card list with a tip, and a missing
    /// required partner switches to the partner list with a tip. Only when TeamMan then accepts the
    /// team are new tags cleared and the dungeon started.
    /// </summary>
    private void OnEnter()
    {
        if (!IsTeamReady)
        {
            OnClickTeam();
            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.battleteam.teamnotready"));
            return;
        }
        if (IsPartnerEnabled && cmd.partner == null)
        {
            OnClickPartnerCard();
            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.battleteam.pickapartner"));
            return;
        }
        var ret = Bean<TeamMan>.Instance.IsValidTeam(cmd.team);
        if (ret != Result.Success)
        {
            Bean<GameMan>.Instance.ShowMessageFail(ret);
        }
        else
        {
            ClearNewTags();
            // Sends 0 whenever the partner is disabled, including when a configured bot has
            // replaced it, so a bot partner is never sent as a friend id.
            var friendId = IsPartnerEnabled && cmd.partner != null ? cmd.partner.id : 0L;
            Bean<SceneMainMenu>.Instance.BeginDungeon(cmd.dungeon, friendId, cmd.team);
        }
    }

    private void ClearNewTags()
    {
        foreach (var t in cmd.team.Members())
        {
            if (t != null)
            {
                Bean<CardMan>.Instance.ClearCardNewAndSaveIfNeed(t.serial);
            }
        }
    }

    /// <summary>
    /// Looks up one model bundle path per non-null fight member. Null members leave null entries in
    /// the array, so each model keeps its slot position.
    /// </summary>
    private void RenderContent(bool refreshFriend = false)
    {
        UpdateTeamCards();
        var view = new string[battleTeam.members.Length];
        for (var i = 0; i < battleTeam.members.Length; i++)
        {
            var card = battleTeam.members[i];
            if (card != null)
            {
                view[i] = BundlePath.GetByName(card.Conf.model);
            }
        }
        uiTeamMonsterView.ShowTeamModels(view, refreshFriend);
        // The button is only darkened, so it still responds to clicks; OnEnter then tells the
        // player what is missing.
        btnEnter.gameObject.SetDarkenEx(!CanEnterGame());
    }

    private bool CanEnterGame()
    {
        if (IsPartnerEnabled && cmd.partner == null)
        {
            return false;
        }
        return IsTeamReady;
    }

    /// <summary>
    /// Ready means TeamMan accepts the team and either no open slot is empty or the member count
    /// has reached the number of entries in net.card. Example: 3 open slots with 2 filled and 5
    /// entries is not ready; the same team with 2 entries is ready.
    /// </summary>
    public bool IsTeamReady
    {
        get
        {
            if (Bean<TeamMan>.Instance.IsValidTeam(cmd.team) != Result.Success)
            {
                return false;
            }

            var count = cmd.team.Members().Count(member => member != null);
            var hasOpenEmptySlot = false;
            for (var i = 0; i < DataRoleTeam.MEMBER_COUNT; i++)
            {
                if (cmd.team.Member(i) == null && isSlotOpen[i])
                {
                    hasOpenEmptySlot = true;
                    break;
                }
            }
            if (hasOpenEmptySlot && count < Bean<GameData>.Instance.net.card.Count)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the first card from the list command that is not on the team and is present in
    /// uiCardList, with its absolute bounds. If there is none, it returns null and default bounds.
    /// </summary>
    public DataCard GetFreeCardAndItsBounds(out Bounds bound)
    {
        foreach (var card in cmd.cardlistCmd.GetCards())
        {
            if (card != null && !cmd.team.Contains(card) && uiCardList.GetIndexOfCard(card) >= 0)
            {
                bound = uiCardList.GetAbsoluteBoundsOfCard(card);
                return card;
            }
        }
        bound = new Bounds();
        return null;
    }

    /// <summary>
    /// False when a configured partner has replaced the friend slot, when there is no dungeon, or
    /// when the dungeon disables friends.
    /// </summary>
    private bool IsPartnerEnabled
    {
        get
        {
            return !isPartnerReplaced && cmd.dungeon != null &&
                !cmd.dungeon.Dungeon.disable_friend;
        }
    }

    /// <summary>
    /// Clearing slides the icon toward worldpos while fading it out, and placing slides it in from
    /// there while fading it in. Both use finally blocks, so a broken run still leaves the final
    /// icon or the reset position in place.
    /// </summary>
    private System.Collections.IEnumerator SetTeamCardAnim(int index, bool isClear, Vector3 worldpos)
    {
        if (uiMemberIcons[index] == null)
        {
            yield break;
        }

        // The list-switch coroutines also fade these member icons, so the running switch is
        // stopped before this animation takes over.
        if (switchCardListBreaker != null)
        {
            switchCardListBreaker.Break();
        }

        var target = uiMemberIcons[index].gameObject;
        var targetPos = target.transform.parent.InverseTransformPoint(worldpos);
        var offset = targetPos - target.transform.localPosition;
        // Zeroing z keeps the slide in the UI plane.
        offset.Scale(new Vector3(1f, 1f, 0f));

        if (isClear)
        {
            try
            {
                yield return Co.Parallel(
                    AnimationController.Move.MoveOffset(target, offset, 0.1f),
                    AnimationController.Fade.FadeOut(target, 0.1f)
                    );
            }
            finally
            {
                uiMemberIcons[index].SetIcon(Dravonix.Unity.IconUtils.ToDisplayIconEx(cmd.team.Member(index), null));
            }
        }
        else
        {
            try
            {
                uiMemberIcons[index].SetIcon(GetDisplayIcon(cmd.team.Member(index)));
                yield return Co.Parallel(
                    AnimationController.Move.MoveOffsetReverse(target, offset, 0.1f),
                    AnimationController.Fade.FadeIn(target, 0.1f)
                    );
            }
            finally
            {
                AnimationController.Move.Reset(target);
            }

            // After a placement completes the team while a required partner is still missing, the
            // screen moves to the partner list on its own. isCardListVisible is set here because
            // ShowPartnerList is bypassed.
            if (IsTeamReady && IsPartnerEnabled && cmd.partner == null)
            {
                isCardListVisible = false;
                yield return ShowPartnerListAnim(false);
            }
        }
    }

    /// <summary>
    /// A null card gets an empty level label.
    /// </summary>
    private IDisplayIcon GetDisplayIcon(DataCard card, bool transparent = false)
    {
        var lv = card != null ? Locale.L("mainmenu.team.card.lv", card.lv) : string.Empty;
        return Dravonix.Unity.IconUtils.ToDisplayIconEx(card, null, lv, transparent: transparent);
    }

    /// <summary>
    /// Switches to the card list (a no-op if it is already shown) and removes that slot's member.
    /// </summary>
    private void OnClickCard(int index)
    {
        ShowCardList(false);
        DischargeTeamMember(index);
    }

    private void OnClickPartnerCard()
    {
        if (cmd != null && IsPartnerEnabled)
        {
            ShowPartnerList(false);
        }
    }

    private void OnClickTeam()
    {
        ShowCardList(false);
    }

    /// <summary>
    /// Out-of-range and locked slots are ignored. Removal goes through the list command's toggle,
    /// given the world position of the last touch.
    /// </summary>
    private void DischargeTeamMember(int index)
    {
        if (index < 0 || index >= DataRoleTeam.MEMBER_COUNT)
        {
            return;
        }
        if (!isSlotOpen[index])
        {
            return;
        }

        DataCard container;
        if ((container = cmd.team.Member(index)) != null) //卸下人型
        {
            cmd.cardlistCmd.OnToggleCard(container, GetLastHit());
        }

        OnTeamChanged();
    }

    /// <summary>
    /// Uses the centre of the collider last hit, or else projects the last touch position through
    /// the NGUI camera.
    /// </summary>
    private Vector3 GetLastHit()
    {
        if (UICamera.lastHit.collider != null)
        {
            return UICamera.lastHit.collider.bounds.center;
        }

        return nguiCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
    }

    /// <summary>
    /// Passes the partner's main card, or null without a partner, to the dungeon's replaced-team
    /// builder.
    /// </summary>
    private DataFightTeam CreateFightTeamCards()
    {
        var partnerCard = cmd.partner != null ? cmd.partner.main_card : null;
        return Bean<DungeonMan>.Instance.GetDungeonReplacedTeam(cmd.dungeon.dungeonid, cmd.team, partnerCard);
    }

    /// <summary>
    /// A non-immediate call is ignored when the card list is already shown; an immediate call
    /// always runs again. The previous switch is broken so only one runs at a time.
    /// </summary>
    private void ShowCardList(bool immediate)
    {
        if (isCardListVisible && !immediate)
        {
            return;
        }
        isCardListVisible = true;

        if (switchCardListBreaker != null)
        {
            switchCardListBreaker.Break();
        }
        Co.Start(ShowCardListAnim(immediate), out switchCardListBreaker);
    }

    private System.Collections.IEnumerator ShowCardListAnim(bool immediate)
    {
        cardList.SetActiveEx(true);
        // The last slot belongs to the partner and is dimmed to 0.3 while the card list is active.
        for (var i = 0; i < slots.Length - 1; i++)
        {
            slots[i].SetAlphaEx(1f);
        }
        slots[slots.Length - 1].SetAlphaEx(0.3f);
        if (!immediate)
        {
            var icons = uiMemberIcons.Select(item => item.gameObject);
            yield return Co.Parallel(
                AnimationController.Fade.FadeTo(uiPartnerIcon.gameObject, 0.3f, 0.3f),
                AnimationController.Fade.FadeIn(icons, 0.3f),
                AnimationController.Fly.ListFlyInFromLeft(cardList, 0f, 0.3f),
                AnimationController.Fly.ListFlyOutToRight(partnerPanel)
                );
        }
        else
        {
            partnerPanel.SetActiveEx(false);
        }
        UpdateTeamCards();
    }

    /// <summary>
    /// Ignored when the partner is disabled, or when the partner list is already shown and
    /// immediate is false.
    /// </summary>
    public void ShowPartnerList(bool immediate)
    {
        if (!IsPartnerEnabled || (!isCardListVisible && !immediate))
        {
            return;
        }
        isCardListVisible = false;

        if (switchCardListBreaker != null)
        {
            switchCardListBreaker.Break();
        }
        Co.Start(ShowPartnerListAnim(immediate), out switchCardListBreaker);
    }

    private System.Collections.IEnumerator ShowPartnerListAnim(bool immediate)
    {
        partnerPanel.SetActiveEx(true);
        for (var i = 0; i < slots.Length - 1; i++)
        {
            slots[i].SetAlphaEx(0.3f);
        }
        slots[slots.Length - 1].SetAlphaEx(1f);
        if (!immediate)
        {
            var icons = uiMemberIcons.Select(item => item.gameObject);
            yield return Co.Parallel(
                AnimationController.Fade.FadeTo(icons, 0.3f, 0.3f),
                AnimationController.Fade.FadeIn(uiPartnerIcon.gameObject, 0.3f),
                AnimationController.Fly.ListFlyOutToLeft(cardList, 0f, 0.3f),
                AnimationController.Fly.ListFlyInFromRight(partnerPanel)
                );
        }
        else
        {
            cardList.SetActiveEx(false);
        }
        UpdateTeamCards();
    }

    /// <summary>
    /// The partner-list command is created once per Cmd and wired to OnChooseFriend; the list data
    /// is rebuilt on every call.
    /// </summary>
    private void RefreshPartnerList()
    {
        if (cmd.partnerListCmd == null)
        {
            cmd.partnerListCmd = new CmdSelectFightPartner(cmd.dungeon);
            cmd.partnerListCmd.OnChooseFriend = OnChooseFriend;
        }
        uiPartnerList.SetData(new ListProvider(cmd.partnerListCmd.GetData().ToList()));
    }

    public void OnChooseFriend(DataFriend friend)
    {
        cmd.SetPartner(friend);
        OnFriendChanged();
    }

    /// <summary>
    /// A team_member_replace of 0 means no replacement. If the config replaces the partner leader
    /// index, a bot friend is built from that entry and true is returned, which disables partner
    /// selection. Otherwise cmd.partner is left untouched.
    /// </summary>
    private bool ReplacePartnerIfNeed()
    {
        if (cmd.dungeon.Dungeon.team_member_replace == 0)
        {
            return false;
        }
        var conf = Config.Get<ConfTeamMemberReplace>(cmd.dungeon.Dungeon.team_member_replace, false);
        var member = conf.replace.FirstOrDefault(m => m.team_index == DataFightTeam.PartnerLeaderIndex);
        if (member != null)
        {
            var card = new DataCard();
            card.id = member.card_id;
            card.lv = member.card_level;
            card.RestrictToLevel(Bean<RoleMan>.Instance.GetLevel()); //不能超過當前等級
            cmd.partner = new DataFriend
            {
                main_card = card,
                rolename = string.Empty,
                type = DataFriend.Type.Bot
            };
            return true;
        }
        return false;
    }
}
