/*
 * Shows one card's details and lets the player level it up, evolve it, evolve its equipment, or
 * flip to neighbouring cards. The details are the card's name, icon, stars, attack, recovery and
 * HP bars, experience, skills, evolution chain, equipment slots and buffs. Show takes a
 * CommandCardViewAndCultivate, which holds the current card, its earlier states (backCard,
 * upgradedLastCard) and the costs; HandleCommand then redraws the page through RefreshPageContent.
 * Every action except level-up goes through DoActionWithCommitLevelUpNeedCheck, which does nothing
 * while isButtonLocking is set and first commits pending client-simulated level-ups. The level-up,
 * evolve and equipment-evolve routines move the old card into cmd.backCard, put the result in
 * cmd.card and call HandleCommand again, so the bars and the change tip can compare old and new
 * values. Hide and OnDisable unhook events, break running routines and destroy spawned effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using MathUtil = Dravonix.MathUtil;

/// <summary>
/// 显示卡牌详情并可以进行培养的Normal页面（升级、进化、查看属性等）
/// </summary>
public class GUICardViewAndCultivate : MonoBehaviour, IUIEscapeReceivor, IUIElem, IUITitle
{
    #region const Variable

    private const int UI_SHOW_BASE_INFO = 0;
    private const int UI_SHOW_MORE_INFO = 1;
    /// <summary>
    /// Size of iconColorInPos in RefreshCardRelatedEvolvedGroup. Chain positions at or beyond it
    /// are not marked, and the arrow loop only tests pairs whose upper index is below it.
    /// </summary>
    private const int CONST_POS_NUM_LARGER_THAN_UI = 10;

    #endregion
    #region inspector Variable

    public Collider btnBack;
    public Collider btnShowRight;
    public Collider btnShowLeft;
    public Collider btnShowMore;
    public Collider btnLevelUp;
    public Collider btnEvolve;
    public Collider btnShowStonePath;
    public Collider atkTipCollider;
    public Collider rcvTipCollider;
    public Collider hpTipCollider;
    /// <summary>
    /// Indexed directly by card.Conf.star in RefreshCardStar, so it needs an entry for every star
    /// value a card config can hold.
    /// </summary>
    public string[] starSpriteNames;
    public UILabel myMoneyLabel;
    public UILabel cardName;
    public UILabel equipEvolveLevelLabel;
    public UISprite starSprite;
    public UILabel cardRaceLabel;
    public UILabel soulStoneValue;
    public GameObject monsterViewRoot;
    public UIPanel draggablePage;
    public UILabel levelUpCostLabel;
    public UISlider barSoulStone;
    public UILabel expValue;
    public UISlider expBar;
    public UILabel hpLabel;
    public UILabel hpValue;
    public UISlider hpBar;
    public UISprite hpBarSprite;
    public UISlider hpTransferBar;
    public UISlider hpBgBar;
    public UISprite hpBgBarSprite;
    public UILabel atkLabel;
    public UILabel atkValue;
    public UISlider atkBar;
    public UISprite atkBarSprite;
    public UISlider atkTransferBar;
    public UISlider atkBgBar;
    public UISprite atkBgBarSprite;
    public UISprite atkIcon;
    public UILabel rcvLabel;
    public UILabel rcvValue;
    public UISlider rcvBar;
    public UISprite rcvBarSprite;
    public UISlider rcvTransferBar;
    public UISlider rcvBgBar;
    public UISprite rcvBgBarSprite;
    public UISprite iconCardSkill;
    public UILabel skillName;
    public UILabel skillLimitLabel;
    public UILabel skillLimitValue;
    public UILabel skillCdLabel;
    public UILabel skillCdValue;
    public UILabel skillDescription;
    public UILabel leaderSkillName;
    public UILabel leaderSkillDescription;
    public UISprite iconCardLeaderSkill;
    public GameObject propertyEffect;
    public GameObject stoneEffect;
    public GameObject equipEvolveEffect;
    public Transform posMonster;          // 卡牌对战Root节点
    public GUIEquipPropertyHudList propertyHudList;
    public GameObject cardIcon;
    public GameObject equipArea;
    public GUICardEquipItem[] equipItems;
    public Collider btnEquipEvolve;
    public GUICardItemSimple[] buffIcons;
    public UILabel cardDescLabel;
    public UILabel cardDescValue;
    public GameObject evolveArea;
    public GUICardItemNormal[] evolveIcons;
    public GameObject[] evolveArrows;

    #endregion
    #region Instance Variable

    /// <summary>
    /// Shared with whoever built the page. Every refresh and action routine reads and rewrites its
    /// card, backCard, upgradedLastCard and cost fields, so they always describe what is on screen.
    /// </summary>
    public CommandCardViewAndCultivate cmd;

    // 升级效果
    GameObject propertyEffectAtk;
    GameObject propertyEffectRcv;
    GameObject propertyEffectHp;
    /// <summary>
    /// Instance of stoneEffect kept under barSoulStone while enough soul stones are owned to
    /// evolve.
    /// </summary>
    GameObject stoneEffectFull;

    // 装备进化的闪光效果
    GameObject equipShowEffect1;
    GameObject equipShowEffect2;
    GameObject equipShowEffect3;
    GameObject equipShowEffect4;

    /// <summary>
    /// Taken from cardIcon in ExtractComponents; it receives the card icon with its "Lv.N" caption.
    /// </summary>
    GUICardItemBag uiCardIcon;
    private GUICardMonsterView uiMonsterView;
    private UIDraggablePanel uiDraggablePanel;
    private UICenterOnChild uiCenterOnChild;
    private UIGrid uiGrid;
    /// <summary>
    /// NGUI's SpringPanel.Begin adds this component on demand (ResetDraggablePage calls it), so it
    /// is looked up lazily by ExtractSpringPanelIfNull rather than in ExtractComponents.
    /// </summary>
    private SpringPanel uiSpringPanel;
    /// <summary>
    /// Show calls Start itself, and Unity may call it as well; this flag turns the second call into
    /// a no-op so buttons and components are set up once.
    /// </summary>
    private bool isStarted = false;
    /// <summary>
    /// True while a level-up, evolve or equipment-evolve routine runs. DoLevelUp and
    /// DoActionWithCommitLevelUpNeedCheck return at once while it is set, and
    /// RefreshCardProperyChangeTip skips its animation. Each routine clears it in finally blocks.
    /// </summary>
    private bool isButtonLocking = false;
    /// <summary>
    /// True when the draggable page rests past half a grid cell to the left; set by OnDragFinished,
    /// cleared by HandleCommand, read by OnBtnShowMoreInfo to choose the direction.
    /// </summary>
    private bool isMoreInfoState = false;
    /// <summary>
    /// Config id of the card last given to the monster view. Show resets it to 0 so the first
    /// HandleCommand always loads the model; later refreshes with the same id leave the model
    /// alone.
    /// </summary>
    private int lastCardId = 0;
    /// <summary>
    /// Breaker for the one cultivate routine allowed at a time. This covers the property-change
    /// animation and the level-up, evolve and equipment-evolve routines; whoever starts one calls
    /// Break on the previous breaker first.
    /// </summary>
    private Co.Breaker cultivateBreaker;
    /// <summary>
    /// Breakers for the one-second level-up glow and for each bar's fill animation. Each is broken
    /// before its routine is restarted and again in Hide.
    /// </summary>
    private Co.Breaker levelUpPropertyEffectBreaker;
    private Co.Breaker atkBarBreaker;
    private Co.Breaker hpBarBreaker;
    private Co.Breaker rcvBarBreaker;

    /// <summary>
    /// Game data singleton, fetched in Start; network card, role and item lists are read from it.
    /// </summary>
    private GameData data;

    #endregion
    #region ICommandReceiver Methods

    /// <summary>
    /// The page accepts only CommandCardViewAndCultivate commands.
    /// </summary>
    public ICollection<System.Type> GetCommandTypes()
    {
        return new List<System.Type>() {
            typeof(CommandCardViewAndCultivate),
        };
    }

    #endregion
    #region MonoBehaviour Methods

    /// <summary>
    /// Runs from Show before anything else, so data, components, labels and button handlers exist
    /// before the first HandleCommand.
    /// </summary>
    void Start()
    {
        if (isStarted) {
            return;
        }

        isStarted = true;
        data = Bean<GameData>.Instance;
        isButtonLocking = false;
        ExtractComponents();
        InitStaticLabelsText();
        InitButtonEvents();
    }

    /// <summary>
    /// The draggable-page components are optional. They stay null when draggablePage is unassigned,
    /// and every later use checks for that.
    /// </summary>
    void ExtractComponents()
    {
        uiCardIcon = cardIcon.GetComponentEx<GUICardItemBag>();
        uiMonsterView = monsterViewRoot.GetComponentEx<GUICardMonsterView>();
        if (draggablePage != null) {
            uiDraggablePanel = draggablePage.GetComponent<UIDraggablePanel>();
            uiCenterOnChild = draggablePage.GetComponent<UICenterOnChild>();
            uiGrid = draggablePage.GetComponent<UIGrid>();
        }
    }

    /// <summary>
    /// Fetched on first need only, because the component may appear only after the first
    /// ResetDraggablePage.
    /// </summary>
    void ExtractSpringPanelIfNull()
    {
        if (uiSpringPanel == null) {
            uiSpringPanel = draggablePage.GetComponent<SpringPanel>();
        }
    }

    /// <summary>
    /// Localized captions that do not change with the card, set once from Start.
    /// </summary>
    void InitStaticLabelsText()
    {
        atkLabel.SetTextEx(Locale.L("mainmenu.cardview.atk"));
        rcvLabel.SetTextEx(Locale.L("mainmenu.cardview.rcv"));
        hpLabel.SetTextEx(Locale.L("mainmenu.cardview.hp"));
        skillCdLabel.SetTextEx(Locale.L("mainmenu.cardview.cd"));
        skillLimitLabel.SetTextEx(Locale.L("mainmenu.cardview.limit"));
        cardDescLabel.SetTextEx(Locale.L("mainmenu.cardview.carddesc"));
    }

    /// <summary>
    /// Each collider is reset before the handlers below are attached. Back, evolve, equipment
    /// evolve and left/right route through DoActionWithCommitLevelUpNeedCheck inside their
    /// handlers; level-up does not.
    /// </summary>
    void InitButtonEvents()
    {
        btnBack.ResetOnClick();
        btnLevelUp.ResetOnClick();
        btnEvolve.ResetOnClick();
        btnShowStonePath.ResetOnClick();
        btnShowMore.ResetOnClick();
        btnShowLeft.ResetOnClick();
        btnShowRight.ResetOnClick();
        hpTipCollider.ResetOnHoldHover();
        rcvTipCollider.ResetOnHoldHover();
        atkTipCollider.ResetOnHoldHover();
        btnEquipEvolve.ResetOnClick();

        btnBack.OnClick(OnClickBtnBack);
        btnLevelUp.OnClick(OnClickBtnLevelUp);
        btnEvolve.OnClick(OnClickBtnEvolve);
        btnShowStonePath.OnClick(OnClickBtnShowStonePath);
        btnShowMore.OnClick(OnBtnShowMoreInfo);
        btnShowLeft.OnClick(OnBtnShowLeft);
        btnShowRight.OnClick(OnBtnShowRight);
        // The hold callback gets true while held and false on release, which SetTipVisible turns
        // into showing or clearing a word tip.
        atkTipCollider.gameObject.OnHoldTip(o =>
                SetTipVisible(o, Locale.L("mainmenu.cardview.hpbar.tip"))
            );
        rcvTipCollider.gameObject.OnHoldTip(o =>
                SetTipVisible(o, Locale.L("mainmenu.cardview.rcvbar.tip"))
            );
        hpTipCollider.gameObject.OnHoldTip(o =>
                SetTipVisible(o, Locale.L("mainmenu.cardview.hpbar.tip"))
            );
        btnEquipEvolve.OnClick(OnClickBtnEquipEvolve);
    }

    /// <summary>
    /// Passing null to ShowIconTip is how the tip is cleared on release.
    /// </summary>
    void SetTipVisible(bool isVisible, string info)
    {
        if (isVisible) {
            Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.WordTip(info));
        }
        else {
            Bean<UITipMan>.Instance.ShowIconTip(null);
        }
    }

    /// <summary>
    /// Pending simulated level-ups are committed before the navigator leaves this page.
    /// </summary>
    void OnClickBtnBack()
    {
        DoActionWithCommitLevelUpNeedCheck(DoReturnBack);
    }

    void DoReturnBack()
    {
        Bean<SceneMainMenu>.Instance.NavigatorReturnWithFade();
    }

    /// <summary>
    /// Same path as the back button; it always returns true.
    /// </summary>
    public bool OnEscape()
    {
        DoActionWithCommitLevelUpNeedCheck(DoReturnBack);
        return true;
    }
    #endregion
    #region IUIElem Methods

    /// <summary>
    /// Unhooks the refresh event before deactivating, which also runs OnDisable and destroys the
    /// effects. It then breaks all five routine breakers and removes the page from the escape stack
    /// that Show pushed onto.
    /// </summary>
    public void Hide()
    {
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.CloseCardView);
        if (cmd != null) {
            cmd.OnCardViewNeedRefresh -= OnCardViewNeedRefresh;
        }
        monsterViewRoot.SetActive(false);
        gameObject.SetActive(false);
        if (cultivateBreaker != null) {
            cultivateBreaker.Break();
        }
        if (levelUpPropertyEffectBreaker != null) {
            levelUpPropertyEffectBreaker.Break();
        }
        if (atkBarBreaker != null) {
            atkBarBreaker.Break();
        }
        if (rcvBarBreaker != null) {
            rcvBarBreaker.Break();
        }
        if (hpBarBreaker != null) {
            hpBarBreaker.Break();
        }
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    /// <summary>
    /// Mirrors OnDisable. It restores the monster view, listens for page snaps and listens for card
    /// pack changes so equipment slots refresh from server data.
    /// </summary>
    protected void OnEnable()
    {
        if (monsterViewRoot != null) {
            monsterViewRoot.SetActive(true);
        }
        if (uiCenterOnChild) {
            uiCenterOnChild.onFinished += OnDragFinished;
        }
        Bean<CardMan>.Instance.OnCardPackChange += OnRefreshCmdCardEquipEvolveInfo;
    }

    protected void OnDisable()
    {
        if (monsterViewRoot != null) { 
            monsterViewRoot.SetActive(false);
        }
        if (uiCenterOnChild) {
            uiCenterOnChild.onFinished -= OnDragFinished;
        }
        Bean<CardMan>.Instance.OnCardPackChange -= OnRefreshCmdCardEquipEvolveInfo;

        // it was here had a terrible bug. 
        // i spent a night to find it. 
        // this effect belong to root node.
        // just to disable the root node while a animation is running.
        // it should not be disable while get back from battle :(
        HideAllPropertyEffects();
        HideAllEquipEffects();
    }

    #endregion
    #region Code Maked GUI

    /// <summary>
    /// Set by HandleCommand to the command's title, or to the card name when the title is null.
    /// </summary>
    public string Title { get; private set; }

    /// <summary>
    /// The page has no entry or exit animation; the enumerator ends immediately.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    #endregion
    #region IUIElem Custom Methods

    /// <summary>
    /// Start runs first so data and handlers are ready before HandleCommand draws. Activating the
    /// GameObject triggers OnEnable. lastCardId is reset so the monster view always loads the new
    /// card. upgradedLastCard is set to the current card so the first draw does not animate the
    /// high-range bars.
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        Singleton<UIEscapeMan>.Instance.Push(this);
        gameObject.SetActive(true);

        if (command is CommandCardViewAndCultivate) {
            this.Command = command;
            this.lastCardId = 0;
            this.cmd = command as CommandCardViewAndCultivate;
            if (cmd != null) {
                cmd.SetLevelUpMode(true);
                cmd.OnCardViewNeedRefresh += OnCardViewNeedRefresh;
            }
            cmd.upgradedLastCard = cmd.card;
            HandleCommand(cmd);
        }

        // The tutorial routine keeps running for as long as the page stays active.
        Co.Start(NotifyTutorial());
    }

    public object Command { get; private set; }

    #endregion
    #region Logic Methods

    /// <summary>
    /// Forwards Unity's per-frame update to the command object.
    /// </summary>
    private void Update()
    {
        if (cmd != null) {
            cmd.Update();
        }
    }

    /// <summary>
    /// Waits one frame, reports the upgrade-UI checkpoint, then calls TriggerCardView once a
    /// second. It stops at the first check after the page's GameObject leaves the active hierarchy.
    /// </summary>
    IEnumerator NotifyTutorial()
    {
        yield return null;
        Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.UpgradeUIReady);
        var mGo = gameObject;
        while (mGo.activeInHierarchy) {
            Bean<TutorialMan>.Instance.TriggerCardView();
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Called by the command; marking the current card as the last upgraded one makes high-range
    /// bars snap instead of animating.
    /// </summary>
    void OnCardViewNeedRefresh()
    {
        cmd.upgradedLastCard = cmd.card;
        HandleCommand(cmd);
    }

    /// <summary>
    /// Yields the transforms of the card icon, attack bar and recovery bar, skipping any that are
    /// unassigned; the HP bar is not included.
    /// </summary>
    public IEnumerable<Transform> TransOfCardAndInfo()
    {
        if (this.cardIcon != null) {
            yield return this.cardIcon.transform;
        }
        if (this.atkBar != null) {
            yield return this.atkBar.transform;
        }
        if (this.rcvBar != null) {
            yield return this.rcvBar.transform;
        }
    }

    /// <summary>
    /// Runs on card pack changes. It copies the server's evolve level and four equipment slots into
    /// cmd.card while keeping the local level and experience. The previous values are saved first
    /// in a new backCard so the change tip can compare them. If the card no longer exists on the
    /// server, nothing changes.
    /// </summary>
    void OnRefreshCmdCardEquipEvolveInfo()
    {
        var server_card = data.net.card.FindCard(cmd.card.serial);
        if (server_card != null) {
            cmd.backCard = new DataCard(cmd.card.serial, cmd.card.id, cmd.card.lv, cmd.card.exp_in_current_lv,
                cmd.card.card_evolve, cmd.card.card_equipe_slot1, cmd.card.card_equipe_slot2,
                cmd.card.card_equipe_slot3, cmd.card.card_equipe_slot4);
            cmd.card.card_evolve = server_card.card_evolve;
            cmd.card.card_equipe_slot1 = server_card.card_equipe_slot1;
            cmd.card.card_equipe_slot2 = server_card.card_equipe_slot2;
            cmd.card.card_equipe_slot3 = server_card.card_equipe_slot3;
            cmd.card.card_equipe_slot4 = server_card.card_equipe_slot4;
            HandleCommand(cmd);
        }
    }

    // == Code Maked - Refresh Card View Area ========================================

    /// <summary>
    /// 显示卡牌的详细信息，并可以对它进行一些操作
    /// </summary>
    private void HandleCommand(CommandCardViewAndCultivate command)
    {
        // Resets the lock and the more-info state and snaps the page back before redrawing.
        // Content is drawn before the change tip because the tip compares backCard with the
        // freshly set card. needShowUpgradeProcess is cleared last, so bars animate only on the
        // refresh right after a simulated level-up.
        Global.Assert(command != null);
        cmd = command;
        DataCard card = command.card;
        Global.Assert(card != null);
        isButtonLocking = false;
        isMoreInfoState = false;
        ResetDraggablePage();
        Title = command.title ?? card.Name;

        RefreshPageContent(card);
        RefreshCardProperyChangeTip();

        // Level-ups keep the config id, so the model is not rebuilt; an evolve that changes the id
        // reloads it with the upgrade layout.
        if (card.id != lastCardId) {
            lastCardId = card.id;
            uiMonsterView.SetLayout(GUICardMonsterView.Layout.UPGRADE);
            uiMonsterView.SetCard(card);
        }

        cmd.needShowUpgradeProcess = false;
    }

    /// <summary>
    /// Springs the page to x=0, y=0 while keeping its z. The very high strength of 10000 makes it
    /// settle almost at once.
    /// </summary>
    void ResetDraggablePage()
    {
        if (draggablePage != null)
            SpringPanel.Begin(draggablePage.gameObject, new Vector3(0, 0, draggablePage.gameObject.transform.localPosition.z), 10000f);
    }

    /// <summary>
    /// Skipped when backCard is a different card. One case is after an evolve whose result has a
    /// new serial. Otherwise any running cultivate routine is broken and the HUD animates from
    /// backCard's values to the card's.
    /// </summary>
    void RefreshCardProperyChangeTip()
    {
        if (cmd.backCard.serial != cmd.card.serial)
            return;

        if (propertyHudList != null) {
            if (isButtonLocking) {
                return;
            }
            if (cultivateBreaker != null)
                cultivateBreaker.Break();
            Co.Start(propertyHudList.ShowCardProperiesChangeAnim(cmd.backCard, cmd.card, uiMonsterView), out cultivateBreaker);
        }
    }

    /// <summary>
    /// Order matters: RefreshCardEquipArea runs after RefreshCardNameAndIcon and may overwrite
    /// cardName with a "+N" evolve suffix. The cost refreshes also store costs on cmd that the
    /// action handlers read later.
    /// </summary>
    void RefreshPageContent(DataCard card)
    {
        RefreshMoneyInfo();
        RefreshCardNameAndIcon(card);
        RefreshViewLeftAndRightButton(card);
        RefreshCardDesc(card);
        RefreshCardStar(card);
        RefreshCardPropertyInfo(card);
        RefreshCardSkillInfo(card);
        RefreshCardLeaderSkill(card);
        RefreshCardLevelUpButtonAndCost(card);
        RefreshCardEvolveButtonAndCost(card);

        RefreshCardRelatedEvolvedGroup(card);
        RefreshCardEquipArea(card);
    }

    void RefreshMoneyInfo()
    {
        myMoneyLabel.SetTextEx(cmd.GetRoleMoney().ToString());
    }

    /// <summary>
    /// The icon caption is the level as "Lv.{0}", so a level-12 card shows "Lv.12".
    /// </summary>
    void RefreshCardNameAndIcon(DataCard card)
    {
        cardName.SetTextEx(card.Name);
        var lvString = string.Format ("Lv.{0}", card.lv.ToString ());
        uiCardIcon.SetIcon (IconUtils.ToDisplayIconEx (card, null, lvString, false, false, 0, CardFlag.CARD_FLAG_NULL,
            CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, () => false));
    }

    /// <summary>
    /// Neighbours wrap around the list. With serials [a, b, c] and the card at index 0, Before is c
    /// (index 2) and Next is b. With one card, or a card missing from the list, both buttons hide.
    /// When the list is null, the buttons keep their previous state.
    /// </summary>
    void RefreshViewLeftAndRightButton(DataCard card)
    {
        var isBtnVisible = false;
        if (cmd.cardSerialList != null) {
            var cardSum = cmd.cardSerialList.Count;
            if (cardSum > 1) {
                var currentCardIndex = cmd.cardSerialList.IndexOf(card.serial);
                if (currentCardIndex != -1) {
                    isBtnVisible = true;
                    var beforeIndex = (currentCardIndex == 0) ? (cardSum - 1) : (currentCardIndex - 1);
                    var nextIndex = (currentCardIndex == cardSum - 1) ? 0 : (currentCardIndex + 1);
                    cmd.BeforeCardSerial = cmd.cardSerialList[beforeIndex];
                    cmd.NextCardSerial = cmd.cardSerialList[nextIndex];
                }
            }
            btnShowRight.SetActiveEx(isBtnVisible);
            btnShowLeft.SetActiveEx(isBtnVisible);
        }
    }

    void RefreshCardDesc(DataCard card)
    {
        cardDescValue.SetTextEx(Locale.L(card.Conf.description));
    }

    /// <summary>
    /// The star count indexes starSpriteNames directly.
    /// </summary>
    void RefreshCardStar(DataCard card)
    {
        if (starSprite != null) {
            starSprite.spriteName = starSpriteNames[card.Conf.star];
        }
    }

    /// <summary>
    /// The role level is read once and passed to each bar, because each bar's background value is
    /// the config base stat at that role level.
    /// </summary>
    void RefreshCardPropertyInfo(DataCard card)
    {
        cardRaceLabel.SetTextEx(Locale.L(Config.Get<ConfRace>(card.Conf.race_id).name));

        var roleLevel = data.net.role.level;
        RefreshCardAtkValueAndIcon(card, roleLevel);
        RefreshCardRcvValue(card, roleLevel);
        RefreshCardHpValue(card, roleLevel);
        RefreshCardExp(card);
    }

    // 属性分为高低两种，高的上限是四倍
    void RefreshCardAtkValueAndIcon(DataCard card, int roleLevel)
    {
        atkIcon.SetSpriteNameEx(AtlasPath.GetAtkSprite(card.Type));

        var currentValue = card.Atk;
        var maxValue = card.Conf.BaseAtk(roleLevel);

        atkValue.SetTextEx(string.Format("{0}", currentValue.ToString()));
        // The background bar's fill is still computed below, but the bar itself is kept hidden
        // here.
        atkBgBar.SetActiveEx(false);
        if (currentValue < Config.cardconst.card_view_atk_low) {
            atkBarSprite.spriteName = Config.cardconst.default_card_view_bar_low;
            atkBgBarSprite.spriteName = Config.cardconst.default_card_view_bar_bg_low;

            atkBgBar.sliderValue = MathUtil.GetBarSliderValue(maxValue, Config.cardconst.card_view_atk_low);
            if (!cmd.needShowUpgradeProcess) {
                atkBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_atk_low);
            }
            else {
                atkTransferBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_atk_low);
                if (atkBarBreaker != null) {
                    atkBarBreaker.Break();
                }
                // The transfer bar already holds the target fill, and atkBar still holds the old
                // one, so the routine animates between them.
                Co.Start(ShowAtkBarChangeRoutine(atkBar.sliderValue, atkTransferBar.sliderValue), out atkBarBreaker);
            }
        }
        else {
            atkBarSprite.spriteName = Config.cardconst.default_card_view_bar_high;
            atkBgBarSprite.spriteName = Config.cardconst.default_card_view_bar_bg_high;

            atkBgBar.sliderValue = MathUtil.GetBarSliderValue(maxValue, Config.cardconst.card_view_atk_high);
            if (!cmd.needShowUpgradeProcess || cmd.upgradedLastCard.Atk == cmd.card.Atk) {
                atkBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_atk_high);
            }
            else {
                atkTransferBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_atk_high);
                if (atkBarBreaker != null) {
                    atkBarBreaker.Break();
                }
                Co.Start(ShowAtkBarChangeRoutine(
                        (cmd.upgradedLastCard.Atk > Config.cardconst.card_view_atk_low ? atkBar.sliderValue : 0f),
                        atkTransferBar.sliderValue), out atkBarBreaker);
            }
        }
    }

    /// <summary>
    /// Raises the bar by 0.01 per wait, and each wait lasts at least one frame; going from 0.30 to
    /// 0.55 takes about 25 steps. When the new value is not higher, the loop is skipped and the bar
    /// snaps straight to the transfer bar's value. The transfer bar is visible only while this
    /// runs.
    /// </summary>
    IEnumerator ShowAtkBarChangeRoutine(float lowValue, float highValue)
    {
        yield return new WaitForSeconds(0.001f);
        atkTransferBar.SetActiveEx(true);
        var iValue = lowValue;
        while (iValue < highValue) {
            yield return new WaitForSeconds(0.001f);
            atkBar.sliderValue = iValue;
            iValue += 0.01f;
        }
        atkBar.sliderValue = atkTransferBar.sliderValue;
        atkTransferBar.SetActiveEx(false);
    }

    /// <summary>
    /// Same scheme as attack, using card.Heal against the card_view_rcv thresholds and the config
    /// base heal.
    /// </summary>
    void RefreshCardRcvValue(DataCard card, int roleLevel)
    {
        var currentValue = card.Heal;
        var maxValue = card.Conf.BaseHeal(roleLevel);

        rcvValue.SetTextEx(string.Format("{0}", currentValue.ToString()));
        rcvBgBar.SetActiveEx(false);
        if (currentValue < Config.cardconst.card_view_rcv_low) {
            rcvBarSprite.spriteName = Config.cardconst.default_card_view_bar_low;
            rcvBgBarSprite.spriteName = Config.cardconst.default_card_view_bar_bg_low;

            rcvBgBar.sliderValue = MathUtil.GetBarSliderValue(maxValue, Config.cardconst.card_view_rcv_low);
            if (!cmd.needShowUpgradeProcess) {
                rcvBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_rcv_low);
            }
            else {
                rcvTransferBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_rcv_low);
                if (rcvBarBreaker != null) {
                    rcvBarBreaker.Break();
                }
                Co.Start(ShowRcvBarChangeRoutine(rcvBar.sliderValue, rcvTransferBar.sliderValue), out rcvBarBreaker);
            }
        }
        else {
            rcvBarSprite.spriteName = Config.cardconst.default_card_view_bar_high;
            rcvBgBarSprite.spriteName = Config.cardconst.default_card_view_bar_bg_high;

            rcvBgBar.sliderValue = MathUtil.GetBarSliderValue(maxValue, Config.cardconst.card_view_rcv_high);
            if (!cmd.needShowUpgradeProcess || cmd.upgradedLastCard.Heal == cmd.card.Heal) {
                rcvBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_rcv_high);
            }
            else {
                rcvTransferBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_rcv_high);
                if (rcvBarBreaker != null) {
                    rcvBarBreaker.Break();
                }
                Co.Start(ShowRcvBarChangeRoutine(
                        cmd.upgradedLastCard.Heal > Config.cardconst.card_view_rcv_low ? rcvBar.sliderValue : 0f,
                        rcvTransferBar.sliderValue), out rcvBarBreaker);
            }
        }
    }

    /// <summary>
    /// Same stepping as ShowAtkBarChangeRoutine, applied to the recovery bars.
    /// </summary>
    IEnumerator ShowRcvBarChangeRoutine(float lowValue, float highValue)
    {
        yield return new WaitForSeconds(0.001f);
        rcvTransferBar.SetActiveEx(true);
        var iValue = lowValue;
        while (iValue < highValue) {
            yield return new WaitForSeconds(0.001f);
            rcvBar.sliderValue = iValue;
            iValue += 0.01f;
        }
        rcvBar.sliderValue = rcvTransferBar.sliderValue;
        rcvTransferBar.SetActiveEx(false);
    }

    /// <summary>
    /// Same scheme as attack, using card.Hp against the card_view_hp thresholds and the config base
    /// HP.
    /// </summary>
    void RefreshCardHpValue(DataCard card, int roleLevel)
    {
        var currentValue = card.Hp;
        var maxValue = card.Conf.BaseHp(roleLevel);

        hpValue.SetTextEx(string.Format("{0}", currentValue.ToString()));
        hpBgBar.SetActiveEx(false);
        if (currentValue < Config.cardconst.card_view_hp_low) {
            hpBarSprite.spriteName = Config.cardconst.default_card_view_bar_low;
            hpBgBarSprite.spriteName = Config.cardconst.default_card_view_bar_bg_low;

            hpBgBar.sliderValue = MathUtil.GetBarSliderValue(maxValue, Config.cardconst.card_view_hp_low);
            if (!cmd.needShowUpgradeProcess) {
                hpBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_hp_low);
            }
            else {
                hpTransferBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_hp_low);
                if (hpBarBreaker != null) {
                    hpBarBreaker.Break();
                }
                Co.Start(ShowHpBarChangeRoutine(hpBar.sliderValue, hpTransferBar.sliderValue), out hpBarBreaker);
            }
        }
        else {
            hpBarSprite.spriteName = Config.cardconst.default_card_view_bar_high;
            hpBgBarSprite.spriteName = Config.cardconst.default_card_view_bar_bg_high;

            hpBgBar.sliderValue = MathUtil.GetBarSliderValue(maxValue, Config.cardconst.card_view_hp_high);
            if (!cmd.needShowUpgradeProcess || cmd.upgradedLastCard.Hp == cmd.card.Hp) {
                hpBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_hp_high);
            }
            else {
                hpTransferBar.sliderValue = MathUtil.GetBarSliderValue(currentValue, Config.cardconst.card_view_hp_high);
                if (hpBarBreaker != null) {
                    hpBarBreaker.Break();
                }
                Co.Start(ShowHpBarChangeRoutine(
                        cmd.upgradedLastCard.Hp > Config.cardconst.card_view_hp_low ? hpBar.sliderValue : 0f,
                        hpTransferBar.sliderValue), out hpBarBreaker);
            }
        }
    }

    /// <summary>
    /// Same stepping as ShowAtkBarChangeRoutine, applied to the HP bars.
    /// </summary>
    IEnumerator ShowHpBarChangeRoutine(float lowValue, float highValue)
    {
        yield return new WaitForSeconds(0.001f);
        hpTransferBar.SetActiveEx(true);
        var iValue = lowValue;
        while (iValue < highValue) {
            yield return new WaitForSeconds(0.001f);
            hpBar.sliderValue = iValue;
            iValue += 0.01f;
        }
        hpBar.sliderValue = hpTransferBar.sliderValue;
        hpTransferBar.SetActiveEx(false);
    }

    /// <summary>
    /// With 30 of 120 experience, the label reads "30/120" and the bar sits at 0.25. When the
    /// level's requirement is zero or less, the label shows "0" and the bar is empty, which also
    /// avoids dividing by zero.
    /// </summary>
    void RefreshCardExp(DataCard card)
    {
        var currentExp = card.exp_in_current_lv;
        var maxExp = card.CurrentLevelUpgradeExp;
        if (maxExp > 0) {
            expValue.SetTextEx(string.Format("{0}/{1}", currentExp.ToString(), maxExp.ToString()));
            expBar.sliderValue = currentExp / (float)maxExp;
        }
        else {
            expValue.SetTextEx("0");
            expBar.sliderValue = 0f;
        }
    }

    /// <summary>
    /// Without a skill, only the name shows, as the empty-skill text; cooldown, description and the
    /// use limit are hidden. The limit is shown only for a skill with a finite use count. The icon
    /// is set in both cases.
    /// </summary>
    void RefreshCardSkillInfo(DataCard card)
    {
        var hasCardSkill = card.CardSkill != null;

        if (hasCardSkill) {
            skillCdValue.SetTextEx(card.SkillNormalCd.ToString());
            skillName.SetTextEx(Locale.L(card.CardSkill.name));
            skillDescription.SetTextEx(Locale.L(card.CardSkill.desc));
        }
        else {
            skillName.SetTextEx(Locale.L("mainmenu.cardview.skill.empty"));
        }

        skillCdLabel.SetActiveEx(hasCardSkill);
        skillCdValue.SetActiveEx(hasCardSkill);
        skillDescription.SetActiveEx(hasCardSkill);
        skillLimitLabel.SetActiveEx(hasCardSkill && !card.CardSkill.IsInfiniteUseCount);
        skillLimitValue.SetActiveEx(hasCardSkill && !card.CardSkill.IsInfiniteUseCount);
        skillLimitValue.SetTextEx(hasCardSkill ? card.SkillCount : 0);

        iconCardSkill.SetSpriteNameEx(card.CardSkillIcon);
    }

    /// <summary>
    /// Without a leader skill, the name shows the empty text and the description is hidden; the
    /// icon is set either way.
    /// </summary>
    void RefreshCardLeaderSkill(DataCard card)
    {
        var hasCardLeaderSkill = card.LeaderSkill != null;

        iconCardLeaderSkill.SetSpriteNameEx(card.CardLeaderSkillIcon);
        if (hasCardLeaderSkill) {
            leaderSkillName.SetTextEx(card.LeaderSkillName);
            leaderSkillDescription.SetTextEx(card.LeaderSkillDesc);
        }
        else {
            leaderSkillName.SetTextEx(Locale.L("mainmenu.cardview.lskill.empty"));
        }

        leaderSkillDescription.SetActiveEx(hasCardLeaderSkill);
    }

    /// <summary>
    /// The cost is stored on cmd for LevelUpRoutine. When it exceeds the role's money, the label
    /// shows the not-enough-coins text with the cost instead of the bare number.
    /// </summary>
    void RefreshCardLevelUpButtonAndCost(DataCard card)
    {
        var levelUpCost = cmd.GetUpgradeCost();
        cmd.LevelUpCost = levelUpCost;
        if (levelUpCost > cmd.GetRoleMoney())
            levelUpCostLabel.SetTextEx(Locale.L("mainmenu.cardupgrade.noenoughcoins", levelUpCost.ToString()));
        else
            levelUpCostLabel.SetTextEx(levelUpCost.ToString());
    }

    /// <summary>
    /// Stores the evolve cost and required stone on cmd for DoEvolve and the stone-path dialog. The
    /// bar is owned stones over needed stones, capped at 1: owning 15 of 20 gives 0.75, owning 25
    /// of 20 gives 1.25, which shows the full effect and a full bar. At max star, the count text is
    /// replaced by the max-star text. With no stone required, the bar is full, the text is empty
    /// and there is no effect.
    /// </summary>
    void RefreshCardEvolveButtonAndCost(DataCard card)
    {
        DataItem needSoulStone;
        int needMoney;
        Result result = Bean<CardMan>.Instance.GetEvolveNeedAndCheckSatisfied(card, out needSoulStone, out needMoney);
        if (needSoulStone != null) {
            cmd.EvolveCost = needMoney;
            cmd.EvolveRelatedSoulStone = needSoulStone;
            DataItem myNeedSoulStone = data.net.items.GetItem(needSoulStone.id);
            bool hasSoulStone = myNeedSoulStone != null;
            float iValue = hasSoulStone ? (float)myNeedSoulStone.count / (float)needSoulStone.count : 0f;
            bool isStoneFull = iValue >= 1f;
            ShowStoneFullEffect(isStoneFull);
            barSoulStone.sliderValue = isStoneFull ? 1f : iValue;
            if (result == Result.CardEvolveMaxStar)
                soulStoneValue.SetTextEx(Locale.L("mainmenu.cardevolve.soulstone.evolve.maxstar"));
            else
                soulStoneValue.SetTextEx(Locale.L("mainmenu.cardevolve.soulstone.value", (hasSoulStone ? myNeedSoulStone.count : 0).ToString(), needSoulStone.count.ToString()));
        }
        else {
            barSoulStone.sliderValue = 1f;
            soulStoneValue.SetTextEx(string.Empty);
            ShowStoneFullEffect(false);
        }
    }

    /// <summary>
    /// Icon slot i stands for star i+1. The chain fills base_star-1 onward for cards.Length slots,
    /// and the area shifts left 50 units per leading empty slot. For example, base_star 2 with
    /// three cards fills slots 1 to 3, sets x to -50, and shows arrows 1 and 2. Other cards' icons
    /// open their own view on click or hold. Every chain id maps to 1 in cardIdLevelList, which is
    /// passed to that navigation.
    /// </summary>
    void RefreshCardRelatedEvolvedGroup(DataCard card)
    {
        var cardEvolveInfo = Bean<CardMan>.Instance.GetCardSuite(card.id);
        if (cardEvolveInfo == null) {
            foreach (var icon in evolveIcons) icon.SetActiveEx(false);
            foreach (var arrow in evolveArrows) arrow.SetActiveEx(false);
            return;
        }
        var cardGroupLength = cardEvolveInfo.cards.Length;
        var cardSelfStarOnGroup = cardEvolveInfo.base_star - 1;

        var iconNumInUI = evolveArrows.Length;
        int[] iconColorInPos = new int[CONST_POS_NUM_LARGER_THAN_UI];
        var defaultCardString = Locale.L("mainmenu.cardviewandcultivate.card.empty");

        if (evolveArea != null) {
            var newPos = this.evolveArea.transform.localPosition;
            // The shift is based on the chain's base star, not on the viewed card's star.
            newPos.x = -50f * cardSelfStarOnGroup;
            this.evolveArea.transform.localPosition = newPos;
        }

        var cardIdLevelList = new Dictionary<int, int>();
        foreach (var cardId in cardEvolveInfo.cards)
            cardIdLevelList[cardId] = 1;

        for (var i = 0; i < evolveIcons.Length; i++) {
            if (i >= cardSelfStarOnGroup && i < cardSelfStarOnGroup + cardGroupLength) {
                if (i < CONST_POS_NUM_LARGER_THAN_UI)
                    iconColorInPos[i] = 1;

                // The chain array is indexed relative to the first filled slot.
                var myCard = Config.Get<ConfCard>(cardEvolveInfo.cards[i - cardSelfStarOnGroup]);
                if (myCard != null) {
                    if (myCard.id != card.Conf.id) {
                        // A preview card with serial 0, at the viewed card's level, used only to
                        // draw that chain member's icon.
                        var dataCard = new DataCard(0, myCard.id, card.lv, 0, 0, 0, 0, 0, 0);
                        evolveIcons[i].SetActiveEx(true);

                        // 为了防止进化界面里面显示出来的高星级卡牌只有AI（没有属性），故取消客户端自定义标志（如此便可看到整条链的卡信息）。
                        evolveIcons[i].SetIcon (IconUtils.ToDisplayIconEx (dataCard, null, null, true, false, 0, CardFlag.CARD_FLAG_NULL,
                            CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, () => {
                                Bean<SceneMainMenu>.Instance
                                    .NavigatorAdvanceCardView(dataCard, cardIdLevelList);
                            }, () => {
                                Bean<SceneMainMenu>.Instance
                                    .NavigatorAdvanceCardView(dataCard, cardIdLevelList);
                                return true;
                            }));

                        if (i < iconNumInUI)
                            evolveArrows[i].SetActiveEx(true);
                    }
                    else {
                        if (i < iconNumInUI) {
                            evolveArrows[i].SetActiveEx(true);
                        }

                        evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(myCard));
                        evolveIcons[i].SetActiveEx(true);
                    }

                }
                else {
                    if (i < iconNumInUI) {
                        evolveArrows[i].SetActiveEx(true);
                    }

                    // A chain id with no config still takes its slot, drawn as an empty icon.
                    evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(string.Empty));
                    evolveIcons[i].SetActiveEx(true);
                }
            }
            else {
                evolveIcons[i].SetActiveEx(false);
                if (i < iconNumInUI)
                    evolveArrows[i].SetActiveEx(false);
                // Slots outside the chain are hidden and reset to the empty icon with the default
                // caption.
                evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(string.Empty, defaultCardString));
            }
        }

        // Overrides the arrow states set above: arrow i shows only when slots i and i+1 both hold
        // chain cards.
        for (var i = 0; i < evolveArrows.Length; i++) {
            bool isActive = ((i + 1) < CONST_POS_NUM_LARGER_THAN_UI && iconColorInPos[i] == 1 && iconColorInPos[i + 1] == 1);
            evolveArrows[i].SetActiveEx(isActive);
        }
    }

    /// <summary>
    /// Hidden entirely while the equip module is closed. Only owned cards (serial above 0) are
    /// handled. card_evolve indexes equip_evolves, so when it equals the array length the card is
    /// at max and the area hides. The area also needs exactly four slot widgets and four required
    /// item ids. Buffs are refreshed even when the area hides.
    /// </summary>
    void RefreshCardEquipArea(DataCard card)
    {
        if (!Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP)) {
            equipArea.SetActiveEx(false);
            return;
        }
        if (card.serial > 0) {
            var cardEvolveInfo = Bean<CardMan>.Instance.GetCardSuite(card.id);
            if (cardEvolveInfo != null) {

                var equipMaxStar = cardEvolveInfo.equip_evolves.Length;

                Global.Assert(card.card_evolve >= 0 && card.card_evolve <= equipMaxStar);

                if (card.card_evolve < equipMaxStar) { // if not max

                    var confEquipEvolve = Config.Get<ConfEquipEvolve>(cardEvolveInfo.equip_evolves[card.card_evolve]);

                    if (confEquipEvolve != null) {
                        var itemidListLength = equipItems.Length;
                        var equipNeededLength = confEquipEvolve.evolve_equip_item_id.Length;
                        if (itemidListLength == 4 && equipNeededLength == 4) {
                            cmd.EquipEvolveCost = confEquipEvolve.evolve_money;
                            equipArea.SetActiveEx(true);
                            // The name gains "+N" when the card has been equipment-evolved, so
                            // evolve level 2 passes "+2" to the format and level 0 passes an empty
                            // string.
                            cardName.SetTextEx(Locale.L("mainmenu.cardview.card.name", card.Name, (card.card_evolve > 0) ? "+" + card.card_evolve.ToString() : string.Empty));
                            btnEquipEvolve.SetActiveEx(card.CanCardEquipEvolve);
                            // Each slot gets a 1-based slot number, the required item id, whether
                            // that slot is filled (value above 0), and the commit-check wrapper
                            // for its own actions.
                            equipItems[0].DataUpdate(1, confEquipEvolve.evolve_equip_item_id[0], (card.card_equipe_slot1 > 0), card, DoActionWithCommitLevelUpNeedCheck, isMyCard: true);
                            equipItems[1].DataUpdate(2, confEquipEvolve.evolve_equip_item_id[1], (card.card_equipe_slot2 > 0), card, DoActionWithCommitLevelUpNeedCheck, isMyCard: true);
                            equipItems[2].DataUpdate(3, confEquipEvolve.evolve_equip_item_id[2], (card.card_equipe_slot3 > 0), card, DoActionWithCommitLevelUpNeedCheck, isMyCard: true);
                            equipItems[3].DataUpdate(4, confEquipEvolve.evolve_equip_item_id[3], (card.card_equipe_slot4 > 0), card, DoActionWithCommitLevelUpNeedCheck, isMyCard: true);

                        }
                        else {
                            equipArea.SetActiveEx(false);
                        }
                    }
                    else {
                        equipArea.SetActiveEx(false);
                    }
                }
                else {
                    equipArea.SetActiveEx(false);
                }
            }
            else {
                equipArea.SetActiveEx(false);
            }

            RefreshCardEquipBuffs(card);
        }
    }

    /// <summary>
    /// All icons are hidden first, then each positive equipment stat takes the next free icon in a
    /// fixed order, and filling stops when icons run out. If only SkillCountInc and
    /// BattleCompleteHeal are positive, icon 0 shows the skill-limit buff, icon 1 the heal buff,
    /// and the rest stay hidden. Only the filled icons are activated at the end.
    /// </summary>
    void RefreshCardEquipBuffs(DataCard card)
    {
        var buffNumlimit = buffIcons.Length;
        var iconIndex = 0;
        for (var i = 0; i < buffNumlimit; i++) {
            buffIcons[i].SetActiveEx(false);
        }

        // 开始回合释放技能剩余CD时间减少
        var iValue = card.EquipSkillCDInitDec;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            // Each block copies the value into its own local so its tip lambdas keep that value
            // after iValue is reassigned for the next stat.
            var tempPropertyValue = iValue;
            // Holding shows the buff tip and releasing clears it; a click shows the same tip with
            // the extra flag set.
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_CD_INIT_DEC], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_INIT_DEC, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_INIT_DEC, tempPropertyValue), true)));
        }

        // 战斗结束时触发冷却减少
        iValue = card.EquipSkillCDDec;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_CD_DEC], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_DEC, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_DEC, tempPropertyValue), true)));
        }

        // 战斗完成时增加技能可使用次数
        iValue = card.EquipSkillCountInc;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_LIMIT_INC], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_LIMIT_INC, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_LIMIT_INC, tempPropertyValue), true)));
        }

        // 战斗开始时加成红属性能量
        iValue = card.EquipEnergyStoreRedInit;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_RED_INIT], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT, tempPropertyValue), true)));
        }

        // 战斗开始时加成绿属性能量
        iValue = card.EquipEnergyStoreGreenInit;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_GREEN_INIT], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT, tempPropertyValue), true)));
        }

        // 战斗开始时加成蓝属性能量
        iValue = card.EquipEnergyStoreBlueInit;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_BLUE_INIT], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT, tempPropertyValue), true)));
        }

        // 战斗开始时加成黄属性能量
        iValue = card.EquipEnergyStoreYellowInit;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_YELLOW_INIT], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT, tempPropertyValue), true)));
        }

        // 战斗开始时加成紫属性能量
        iValue = card.EquipEnergyStorePurpleInit;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_PURPLE_INIT], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT, tempPropertyValue), true)));
        }

        // 战斗完成时加成回复
        iValue = card.EquipBattleCompleteHeal;
        if (iValue > 0 && iconIndex < buffNumlimit && buffIcons[iconIndex] != null) {
            var tempPropertyValue = iValue;
            buffIcons[iconIndex++].SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_BATTLE_FINISH_HEAL], onHoldHover: (b) => { Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_BATTLE_FINISH_HEAL, tempPropertyValue) : null); return true; },
                    onClick: () => Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_BATTLE_FINISH_HEAL, tempPropertyValue), true)));
        }

        // 开启显示
        for (var i = 0; i < iconIndex; i++)
            buffIcons[i].SetActiveEx(true);
    }

    void SetBuffTipVisible(bool isVisible, string tip, bool forClick = false)
    {
        if (isVisible) {
            Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.WordTip(tip));
        }
        else {
            Bean<UITipMan>.Instance.HideIconTip();
        }
    }
    // == Code Maked - Refresh Card View Area ========================================

    void OnClickBtnLevelUp()
    {
        // Level-up goes straight to DoLevelUp, not through DoActionWithCommitLevelUpNeedCheck, so
        // pending simulated level-ups are not committed first.
        DoLevelUp();
    }

    /// <summary>
    /// Failures come back as the command's Result for the float message; any other outcome is
    /// Success.
    /// </summary>
    Result CheckLevelUp()
    {
        var result = cmd.CanUpgradeCard(cmd.card.serial);
        if (result != Result.Success) {
            return result;
        }
        return Result.Success;
    }

    /// <summary>
    /// Ignored while locked. Any running cultivate routine is broken, including a change-tip
    /// animation, before a check that only starts LevelUpRoutine, under the lock, on success.
    /// </summary>
    public void DoLevelUp()
    {
        if (isButtonLocking) {
            return;
        }
        if (cultivateBreaker != null)
            cultivateBreaker.Break();

        Result result = CheckLevelUp();
        if (result == Result.Success) {
            isButtonLocking = true;
            Co.Start(LevelUpRoutine(), out cultivateBreaker);
        }
        else {
            Bean<UITipMan>.Instance.ShowFloatMessage(result);
        }
    }
    /// <summary>
    /// In client-simulate mode the command applies the level-up locally. A null result stops here,
    /// and an unchanged level releases the lock without visuals; otherwise the bars are flagged to
    /// animate. In server mode the commit is awaited, and a rejection or missing result stops here.
    /// On success the old card becomes backCard. The inner finally guarantees the glow and
    /// HandleCommand run even if ShowUpgradeEffect throws, and the outer finally releases the lock
    /// on every exit from the try.
    /// </summary>
    IEnumerator LevelUpRoutine()
    {
        try {
            DataCard upgradedCard;

            if (cmd.ClientSimulateLevelUp) {
                cmd.upgradedLastCard = cmd.card; // will be check at refresh
                upgradedCard = cmd.TryCommitLevelUp(cmd.LevelUpCost);

                if (upgradedCard == null) {
                    yield break;
                }
                if (upgradedCard.lv == cmd.card.lv) {
                    isButtonLocking = false;
                    yield break;
                }
                // The bar animation flag is set only on this client-simulated path; server
                // level-ups redraw the bars without animating.
                cmd.needShowUpgradeProcess = true;
            }
            else {
                TaskCardUpgrade.Result result = null;
                WaitResult<CommitResult> commitResult =
                        Bean<CardMan>.Instance.CommitUpgradeCard(cmd.card.serial, cmd.LevelUpCost, cmd.LevelUpCount,
                                (x) => result = x
                                );
                yield return commitResult.Wait();
                if (!commitResult.Result.IsAccpeted || result == null) {
                    yield break;
                }

                cmd.upgradedLastServerSrcCard = result.upgraded;
                upgradedCard = result.upgraded;
            }

            cmd.backCard = cmd.card;
            cmd.card = upgradedCard;

            try {
                // The stronger effect plays only when the new level appears in the config list
                // card_upgrade_levels_need_great_effect.
                uiMonsterView.ShowUpgradeEffect(Config.cardconst.card_upgrade_levels_need_great_effect.Contains(upgradedCard.lv));
            }
            finally {
                isButtonLocking = false;
                if (levelUpPropertyEffectBreaker != null)
                    levelUpPropertyEffectBreaker.Break();
                Co.Start(ShowLevelUpEffect(), out levelUpPropertyEffectBreaker);
                HandleCommand(cmd);
            }
        }
        finally {
            isButtonLocking = false;
        }
    }

    private void OnClickBtnEquipEvolve()
    {
        DoActionWithCommitLevelUpNeedCheck(DoEquipEvolve);
    }
    /// <summary>
    /// A failed check shows its Result as a float message; success asks for confirmation first.
    /// </summary>
    void DoEquipEvolve()
    {
        var result = Bean<CardMan>.Instance.CanEvovleCardEquips(cmd.card);
        if (result == Result.Success) {
            Co.Start(PromptToConfirmEquipEvlove());
        }
        else {
            Bean<UITipMan>.Instance.ShowFloatMessage(result);
        }
    }

    /// <summary>
    /// The prompt shows the equipment-evolve cost. Only a confirmed answer sets the lock and starts
    /// the routine, whose breaker replaces cultivateBreaker.
    /// </summary>
    IEnumerator PromptToConfirmEquipEvlove()
    {
        WaitResult<bool> result = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L(
            "mainmenu.cardviewandcultivate.card.equipevolve.confirm", cmd.EquipEvolveCost.ToString()), null, null);
        yield return result.Wait();
        if (result.Result) {
            isButtonLocking = true;
            Co.Start(EquipEvolveRoutine(), out cultivateBreaker);
        }
    }

    /// <summary>
    /// Old flashes are cleared before committing. A rejected commit or missing result releases the
    /// lock and leaves the card unchanged. After success, flashes and the monster effect play. The
    /// finally block then swaps in the evolved card and refreshes even if the effects throw.
    /// upgradedLastCard is set to the new card so the high-range bars snap.
    /// </summary>
    IEnumerator EquipEvolveRoutine()
    {
        try {
            HideAllEquipEffects();
            TaskCardEquipEvolve.Result result = null;
            WaitResult<CommitResult> commitResult =
                    Bean<CardMan>.Instance.CommitCardEquipEvolve(cmd.card.serial, x => result = x);
            yield return commitResult.Wait();
            if (!commitResult.Result.IsAccpeted || result == null) {
                isButtonLocking = false;
                yield break;
            }

            try {
                yield return EquipEffectsShow();
                uiMonsterView.ShowUpgradeEffect(false);
                uiMonsterView.PlayClickAnimation();
            }
            finally {
                cmd.backCard = cmd.card;
                cmd.card = result.evolved;
                cmd.upgradedLastCard = cmd.card; // setup for won't need to re-wash atk bar
                cmd.upgradedLastServerSrcCard = result.evolved;
                isButtonLocking = false;
                HandleCommand(cmd);
            }
        }
        finally {
            isButtonLocking = false;
        }
    }

    /// <summary>
    /// Checked against cmd.card before it is replaced, so flashes appear only when all four slots
    /// were filled. The same equipEvolveEffect prefab is instanced once per slot; the routine then
    /// pauses 0.1 s.
    /// </summary>
    IEnumerator EquipEffectsShow()
    {
        if (cmd.card.card_equipe_slot1 < 1 || cmd.card.card_equipe_slot2 < 1
            || cmd.card.card_equipe_slot3 < 1 || cmd.card.card_equipe_slot4 < 1)
            yield break;

        if (equipItems == null || equipItems.Length != 4)
            yield break;

        ShowEffect(equipEvolveEffect, equipItems[0] != null ? equipItems[0].gameObject : null, ref equipShowEffect1);
        ShowEffect(equipEvolveEffect, equipItems[1] != null ? equipItems[1].gameObject : null, ref equipShowEffect2);
        ShowEffect(equipEvolveEffect, equipItems[2] != null ? equipItems[2].gameObject : null, ref equipShowEffect3);
        ShowEffect(equipEvolveEffect, equipItems[3] != null ? equipItems[3].gameObject : null, ref equipShowEffect4);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Shows the four slot frames and starts their moves with delays of 1.0, 0.75, 0.5 and 0.25 s
    /// for slots 0 to 3, so the last slot moves first. After 2 s, which is longer than the longest
    /// delay plus its 0.5 s move, every frame's move is reset.
    /// </summary>
    IEnumerator EquipFlyToMonsterAnim()
    {
        var objList = new List<GameObject>() {
            this.equipItems[0].frame,
            this.equipItems[1].frame,
            this.equipItems[2].frame,
            this.equipItems[3].frame,
        };

        var startPosList = new List<Vector3>() {
            this.equipItems[0].frame.transform.position,
            this.equipItems[1].frame.transform.position,
            this.equipItems[2].frame.transform.position,
            this.equipItems[3].frame.transform.position,
        };

        for (var i = 0; i < startPosList.Count; i++) {
            var item = startPosList[i];
            // Each start position is moved 1.5 right and 1 up, with z fixed at 1.4.
            item.x += 1.5f;
            item.y += 1f;
            item.z = 1.4f;
            startPosList[i] = item;
        }

        foreach (var item in objList)
            item.SetActiveEx(true);

        var itemDuration = 0.5f;
        Vector3 endOffset = new Vector3(0, 0, 0);

        StartCoroutine(EquipFlyMoveOffsetAnim(itemDuration * 2, objList[0], endOffset, itemDuration));
        StartCoroutine(EquipFlyMoveOffsetAnim(itemDuration * 1.5f, objList[1], endOffset, itemDuration));
        StartCoroutine(EquipFlyMoveOffsetAnim(itemDuration, objList[2], endOffset, itemDuration));
        StartCoroutine(EquipFlyMoveOffsetAnim(itemDuration * .5f, objList[3], endOffset, itemDuration));

        yield return new WaitForSeconds(2.0f);
        AnimationController.Move.Reset(objList[0], default(Vector3));
        AnimationController.Move.Reset(objList[1], default(Vector3));
        AnimationController.Move.Reset(objList[2], default(Vector3));
        AnimationController.Move.Reset(objList[3], default(Vector3));
    }

    /// <summary>
    /// Waits its delay, runs the offset move for itemDuration, then hides the object.
    /// </summary>
    IEnumerator EquipFlyMoveOffsetAnim(float delayTime, GameObject obj, Vector3 offset, float itemDuration)
    {
        yield return new WaitForSeconds(delayTime);
        yield return AnimationController.Move.MoveOffset(obj, offset, itemDuration);
        obj.SetActiveEx(false);
    }

    #region Actions

    void OnClickBtnEvolve()
    {
        DoActionWithCommitLevelUpNeedCheck(DoEvolve);
    }
    /// <summary>
    /// Success asks for confirmation first. Not enough money gets a message carrying the evolve
    /// cost; any other failure shows its Result.
    /// </summary>
    void DoEvolve()
    {
        var result = CheckEvolve();
        if (result == Result.Success) {
            Co.Start(PromptToConfirmEvlove());
        }
        else if (result == Result.CardEvolveNotEnoughMoney) {
            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.cardevolve.noenoughcash.tip", cmd.EvolveCost.ToString()));
        }
        else {
            Bean<UITipMan>.Instance.ShowFloatMessage(result);
        }
    }

    /// <summary>
    /// Uses the soul stone stored on cmd by RefreshCardEvolveButtonAndCost, so the page must have
    /// been refreshed for the current card first.
    /// </summary>
    Result CheckEvolve()
    {
        var result = Bean<CardMan>.Instance.CanEvolveCard(cmd.card.serial, cmd.EvolveRelatedSoulStone);
        if (result != Result.Success) {
            return result;
        }
        return Result.Success;
    }

    /// <summary>
    /// The prompt shows the evolve cost; only a confirmed answer locks the buttons and starts
    /// EvolveRoutine.
    /// </summary>
    IEnumerator PromptToConfirmEvlove()
    {
        WaitResult<bool> result = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L(
                "mainmenu.cardviewandcultivate.card.evolve.confirm", cmd.EvolveCost.ToString()), null, null);
        yield return result.Wait();
        if (result.Result) {
            isButtonLocking = true;
            Co.Start(EvolveRoutine(), out cultivateBreaker);
        }
    }

    /// <summary>
    /// Rejection or a missing result releases the lock with nothing changed. Otherwise the evolve
    /// animation plays from old to new card. The finally block then replaces the old serial at the
    /// same list index, so left/right order is kept, and swaps in the evolved card and refreshes
    /// even if the animation throws. A new serial makes RefreshCardProperyChangeTip skip, and a new
    /// id reloads the monster model.
    /// </summary>
    IEnumerator EvolveRoutine()
    {
        try {
            TaskCardEvolve.Result result = null;
            WaitResult<CommitResult> commitResult =
                Bean<CardMan>.Instance.CommitEvolveCard(cmd.card.serial, cmd.EvolveRelatedSoulStone, x => result = x);
            yield return commitResult.Wait();
            if (!commitResult.Result.IsAccpeted || result == null) {
                isButtonLocking = false;
                yield break;
            }
            try {
                yield return Bean<SceneCardEvolve>.Instance.CardEvolveAnim(cmd.card, result.evolved);
            } finally {
                // update the cardlist first, then card evolve effect reset the card serial, so, sad.
                if (cmd.cardSerialList != null) {
                    var serialIndex = cmd.cardSerialList.IndexOf(cmd.card.serial);
                    if (serialIndex != -1) {
                        cmd.cardSerialList.RemoveAt(serialIndex);
                        cmd.cardSerialList.Insert(serialIndex, result.evolved.serial);
                    }
                }
                cmd.backCard = cmd.card;
                cmd.card = result.evolved;
                cmd.upgradedLastCard = cmd.card; // setup for won't need to re-wash atk bar
                cmd.upgradedLastServerSrcCard = result.evolved;
                isButtonLocking = false;
                HandleCommand(cmd);
            }
        }
        finally {
            isButtonLocking = false;
        }
    }

    /// <summary>
    /// Gate for actions that need simulated level-ups saved first. It is ignored while locked, and
    /// it breaks any running cultivate routine. In simulate mode, with no commit under way and a
    /// level-up cost above 0, it commits and then runs the action. Otherwise the action runs at
    /// once.
    /// </summary>
    void DoActionWithCommitLevelUpNeedCheck(System.Action action)
    {
        if (isButtonLocking)
            return;
        if (cultivateBreaker != null)
            cultivateBreaker.Break();

        if (cmd.ClientSimulateLevelUp && !cmd.CommittingLevelUp && cmd.LevelUpHasCost > 0)
            Co.Start(DoCommitLevelUpAndThenDoAction(action));
        else
            action();
    }

    /// <summary>
    /// The action runs once the commit enumerator finishes; its outcome is not checked here.
    /// </summary>
    IEnumerator DoCommitLevelUpAndThenDoAction(System.Action action)
    {
        yield return cmd.DoCommitLevelUpIfNeed();
        action();
    }

    /// <summary>
    /// The dialog gets the card id with owned and needed stone counts: 0 owned when none is held,
    /// and 0 and 0 when no stone is required.
    /// </summary>
    void OnClickBtnShowStonePath()
    {
        if (cmd.EvolveRelatedSoulStone != null) {
            var myNeedSoulStone = data.net.items.GetItem(cmd.EvolveRelatedSoulStone.id);
            if (myNeedSoulStone != null) {
                Bean<SceneMainMenu>.Instance.ShowCardStoneLinkDialog(cmd.card.id, myNeedSoulStone.count, cmd.EvolveRelatedSoulStone.count);
            }
            else {
                Bean<SceneMainMenu>.Instance.ShowCardStoneLinkDialog(cmd.card.id, 0, cmd.EvolveRelatedSoulStone.count);
            }
        }
        else {
            Bean<SceneMainMenu>.Instance.ShowCardStoneLinkDialog(cmd.card.id, 0, 0);
        }
    }

    /// <summary>
    /// Ignored while the spring panel is still moving. From the more-info state it sets a drag
    /// amount of 0.4, otherwise 0.6, and Recenter then snaps to a child. OnDragFinished recomputes
    /// isMoreInfoState from where the page stops.
    /// </summary>
    void OnBtnShowMoreInfo()
    {
        ExtractSpringPanelIfNull();
        if (uiSpringPanel != null && uiSpringPanel.enabled)
            return;

        if (draggablePage != null) {
            if (uiDraggablePanel != null)
                uiDraggablePanel.SetDragAmount(isMoreInfoState ? 0.4f : 0.6f, 0f, false);
            if (uiCenterOnChild != null)
                uiCenterOnChild.Recenter();
        }
    }

    /// <summary>
    /// The state is true once the page is left of half a cell; with a cellWidth of 800, that means
    /// x below -400.
    /// </summary>
    void OnDragFinished()
    {
        if (draggablePage != null && uiGrid != null)
            isMoreInfoState = draggablePage.transform.localPosition.x < (-uiGrid.cellWidth / 2) ? true : false;
    }

    void OnBtnShowLeft()
    {
        DoActionWithCommitLevelUpNeedCheck(DoShowLeftCard);
    }

    void OnBtnShowRight()
    {
        DoActionWithCommitLevelUpNeedCheck(DoShowRightCard);
    }

    /// <summary>
    /// Uses the serial stored by RefreshViewLeftAndRightButton. If that card is gone from the pack,
    /// the left button is hidden instead.
    /// </summary>
    void DoShowLeftCard()
    {
        var newCard = data.net.card.FindCard(cmd.BeforeCardSerial);
        if (newCard != null) {
            Co.Start(ChangeCardView(newCard));
        }
        else {
            btnShowLeft.SetActiveEx(false);
        }
    }

    /// <summary>
    /// Mirror of DoShowLeftCard, using NextCardSerial and the right button.
    /// </summary>
    void DoShowRightCard()
    {
        var newCard = data.net.card.FindCard(cmd.NextCardSerial);
        if (newCard != null) {
            Co.Start(ChangeCardView(newCard));
        }
        else {
            btnShowRight.SetActiveEx(false);
        }
    }

    /// <summary>
    /// The swap happens behind the fade. backCard, card and upgradedLastCard are all set to the new
    /// card, so the change tip compares identical values and the bars snap rather than animate.
    /// </summary>
    IEnumerator ChangeCardView(DataCard newCard)
    {
        yield return SceneFade.Instance.FadeIn();

        cmd.backCard = newCard;
        cmd.card = newCard;
        cmd.upgradedLastCard = cmd.card; // setup for won't need to re-wash atk bar
        HandleCommand(cmd);

        yield return SceneFade.Instance.FadeOut();
    }

    #endregion

    /// <summary>
    /// The glow shows on all three bars for one second and is then destroyed.
    /// </summary>
    IEnumerator ShowLevelUpEffect()
    {
        ShowAllPropertyEffects();
        yield return new WaitForSeconds(1);
        HideAllPropertyEffects();
    }

    /// <summary>
    /// The prefab is instanced only when the slot holds no live instance; the instance is then
    /// activated and parented under root.
    /// </summary>
    void ShowEffect(GameObject propoEffect, GameObject root, ref GameObject effect)
    {
        if (effect == null) {
            effect = Instantiate(propoEffect) as GameObject;
        }
        if (effect != null) {
            effect.SetActiveEx(true);
            OUTools.AddChild(root, effect);
        }
    }

    /// <summary>
    /// The field keeps its reference. Once the destroy takes effect, Unity compares the object
    /// equal to null, so a later ShowEffect builds a new instance.
    /// </summary>
    void HideEffect(ref GameObject effect)
    {
        if (effect != null) {
            Destroy(effect);
        }
    }

    void ShowAllPropertyEffects()
    {
        ShowEffect(propertyEffect, atkBar.gameObject, ref propertyEffectAtk);
        ShowEffect(propertyEffect, rcvBar.gameObject, ref propertyEffectRcv);
        ShowEffect(propertyEffect, hpBar.gameObject, ref propertyEffectHp);
    }

    void HideAllPropertyEffects()
    {
        HideEffect(ref propertyEffectAtk);
        HideEffect(ref propertyEffectHp);
        HideEffect(ref propertyEffectRcv);
    }

    /// <summary>
    /// Called on every evolve-cost refresh, so the effect follows whether the bar is full.
    /// </summary>
    void ShowStoneFullEffect(bool beShow)
    {
        if (beShow) {
            ShowEffect(stoneEffect, barSoulStone.gameObject, ref stoneEffectFull);
        }
        else {
            HideEffect(ref stoneEffectFull);
        }
    }

    void HideAllEquipEffects()
    {
        HideEffect(ref equipShowEffect1);
        HideEffect(ref equipShowEffect2);
        HideEffect(ref equipShowEffect3);
        HideEffect(ref equipShowEffect4);
    }

    #endregion
}
