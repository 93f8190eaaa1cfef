/*
 * Displays one card's details inside the main menu's UI stack: name, level icon, star rating,
 * race, attack, recover and HP bars, experience, active and leader skills, description, evolution
 * group, equipment slots and equipment buffs. The stack hands Show a CmdCardView; Show makes sure
 * Start has looked up components and bound buttons, then HandleCommand stores the command and runs
 * the Refresh methods that fill each widget from the card and from config. The command object also
 * holds shared state: HandleCommand reads its card, card list and menus, and
 * RefreshViewLeftAndRightButton writes the previous and next cards back into it. Clicking a
 * neighbour button or an evolution icon runs ChangeCardView, which swaps cmd.card under a screen
 * fade and runs HandleCommand again. A two-page draggable panel switches between base and extra
 * info, and OnDragFinished keeps isMoreInfoState in step with the page the panel settles on.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Implements the UI element contract (Show, Hide, Title, Command, animation) and accepts only
/// CmdCardView as its command.
/// </summary>
public class GUICardView : MonoBehaviour, IUIElem, IUITitle
{
    /// <summary>
    /// Written to status.CurrentStatus when the command has no menus; otherwise RefreshUIStatus
    /// writes the number of menu buttons it filled.
    /// </summary>
    private const int UI_SHOW_BASE_INFO = 0;
    private const int UI_SHOW_MORE_INFO = 1;
    /// <summary>
    /// Fixed size of the slot-occupancy array in RefreshCardRelatedEvolvedGroup; slots at or beyond
    /// this index are never marked, so no arrow joins them.
    /// </summary>
    private const int CONST_POS_NUM_LARGER_THAN_UI = 10;

    //tip
    public Collider btnBack;
    public Collider btnShowRight;
    public Collider btnShowLeft;
    public Collider goRightButton;
    public Collider goLeftButton;
    public Collider btnShowMore;
    public Collider atkTipCollider;
    public Collider rcvTipCollider;
    public Collider hpTipCollider;

    //star icons
    public string[] starSpriteNames;

    //comboUI
    public UISprite uiShowRightSprite;
    public UISprite uiShowLeftSprite;

    public UILabel cardName;
    public UILabel friendName;
    public UILabel equipEvolveLevelLabel;
    public UISprite starSprite;
    public UILabel cardRaceLabel;
    public GameObject monsterViewRoot;

    public UIPanel draggablePage;

    //BASE INFO PAGE
    public GameObject cardIcon;
    public UILabel expValue;
    public UISlider expBar;
    public UILabel hpLabel;
    public UILabel hpValue;
    public UISlider hpBar;
    public UISprite hpBarSprite;
    public UISlider hpBgBar;
    public UISprite hpBgBarSprite;
    public UILabel atkLabel;
    public UILabel atkValue;
    public UISlider atkBar;
    public UISprite atkBarSprite;
    public UISlider atkBgBar;
    public UISprite atkBgBarSprite;
    public UISprite atkIcon;
    public UILabel rcvLabel;
    public UILabel rcvValue;
    public UISlider rcvBar;
    public UISprite rcvBarSprite;
    public UISlider rcvBgBar;
    public UISprite rcvBgBarSprite;

    //ui status
    public GameObject[] buttons;
    public UIStatus status;
    public UIPanel panelPage;

    //skill info
    public UISprite iconCardSkill;
    public UILabel skillName;
    public UILabel skillLimitLabel;
    public UILabel skillLimitValue;
    public UILabel skillCdLabel;
    public UILabel skillCdValue;
    public UILabel skillDescription;

    //leader skill
    public UILabel leaderSkillName;
    public UILabel leaderSkillDescription;
    public UISprite iconCardLeaderSkill;

    //equip
    public GameObject equipArea;
    public GUICardEquipItem[] equipItems;
    public GUICardItemSimple[] buffIcons;

    //card desc
    public UILabel cardDescLabel;
    public UILabel cardDescValue;

    //evolve desc
    public GameObject evolveArea;
    public GUICardItemNormal[] evolveIcons;
    public GameObject[] evolveArrows;
    public UILabel howToGetLabel;
    public UILabel howToGetValue;

    //Ref
    private GUICardItemBag uiCardIcon;
    private GUICardMonsterView uiMonsterView;
    private UIDraggablePanel uiDraggablePanel;
    private UICenterOnChild uiCenterOnChild;
    private UIGrid uiGrid;
    private SpringPanel uiSpringPanel;



    /// <summary>
    /// Set on the first Start call, so the explicit call from Show and any later call from Unity do
    /// not repeat the lookups and handler binding.
    /// </summary>
    private bool isStarted;
    /// <summary>
    /// True while the draggable panel rests on its second page; set by OnDragFinished, reset to
    /// false by HandleCommand, and read by OnBtnShowMoreInfo to choose the direction of the next
    /// move.
    /// </summary>
    private bool isMoreInfoState;

    /// <summary>
    /// Read for the player's role level, which feeds the base-stat formulas.
    /// </summary>
    private GameData data;

    /// <summary>
    /// Command that opens this view. Each constructor fills only one of the two lists, both keyed
    /// by card id: cardIdLevelList stores only levels, so neighbours are rebuilt as minimal
    /// DataCards, while smallDataCardList holds ready-made cards. RefreshViewLeftAndRightButton
    /// checks cardIdLevelList first.
    /// </summary>
    public class CmdCardView : IUIElemCmd
    {
        public DataCard card;
        public MenuItem[] menus;
        public string title;
        public Dictionary<int, int> cardIdLevelList;
        public Dictionary<int, DataCard> smallDataCardList;
        public CmdCardView(DataCard card, Dictionary<int, int> cardIdLevelList, String title = null, params MenuItem[] menus)
        {
            this.card = card;
            this.menus = menus;
            this.title = title;
            this.cardIdLevelList = cardIdLevelList;
        }

        public CmdCardView(DataCard card, Dictionary<int, DataCard> smallDataCardList, String title = null, params MenuItem[] menus)
        {
            this.card = card;
            this.menus = menus;
            this.title = title;
            this.smallDataCardList = smallDataCardList;
        }
        //可以显示前一张后一张的后卡片
        public DataCard NextShowCard { get; set; }
        public DataCard BeforeShowCard { get; set; }

        public void PushToStack() { }
        public void PopFromStack() { }
        /// <summary>
        /// Calls HideTopAndBottom on the main menu scene when this command becomes active;
        /// OnInactive calls ShowTopAndBottom to undo it.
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
        /// Returns true unconditionally, so this command never holds back a pop.
        /// </summary>
        public bool SaveBeforePopFromStack()
        {
            return true;
        }

    }

    /// <summary>
    /// Only CmdCardView is listed; Show checks for the same type before handling a command.
    /// </summary>
    public ICollection<Type> GetCommandTypes()
    {
        return new List<Type> { typeof(CmdCardView) };
    }

    /// <summary>
    /// The command currently shown; HandleCommand assigns it and ChangeCardView replaces its card
    /// in place.
    /// </summary>
    public CmdCardView cmd;

    /// <summary>
    /// Show calls this directly, so setup is done even when the view is shown before Unity has run
    /// Start; the isStarted guard turns every later call into a no-op.
    /// </summary>
    void Start()
    {
        if (isStarted)
            return;
        isStarted = true;

        data = Bean<GameData>.Instance;
        ExtractComponents();
        InitStaticLabelsText();
        InitButtonEvents();
    }

    /// <summary>
    /// The drag, centring and grid components are looked up only when draggablePage is assigned and
    /// otherwise stay null, which the paging handlers check before use.
    /// </summary>
    private void ExtractComponents()
    {
        uiCardIcon = cardIcon.GetComponentEx<GUICardItemBag>();
        uiMonsterView = monsterViewRoot.GetComponentEx<GUICardMonsterView>();
        if (draggablePage != null)
        {
            uiDraggablePanel = draggablePage.GetComponent<UIDraggablePanel>();
            uiCenterOnChild = draggablePage.GetComponent<UICenterOnChild>();
            uiGrid = draggablePage.GetComponent<UIGrid>();
        }
    }

    /// <summary>
    /// Looked up lazily because NGUI's SpringPanel.Begin adds this component on demand, so it may
    /// not exist yet when ExtractComponents runs.
    /// </summary>
    private void ExtractSpringPanelIfNull()
    {
        if (uiSpringPanel == null)
        {
            uiSpringPanel = draggablePage.GetComponent<SpringPanel>();
        }
    }

    /// <summary>
    /// Captions that do not depend on the card are set once here; the per-card values are filled by
    /// the Refresh methods.
    /// </summary>
    private void InitStaticLabelsText()
    {
        atkLabel.SetTextEx(Locale.L("mainmenu.cardview.atk"));
        rcvLabel.SetTextEx(Locale.L("mainmenu.cardview.rcv"));
        hpLabel.SetTextEx(Locale.L("mainmenu.cardview.hp"));
        skillCdLabel.SetTextEx(Locale.L("mainmenu.cardview.cd"));
        skillLimitLabel.SetTextEx(Locale.L("mainmenu.cardview.limit"));
        cardDescLabel.SetTextEx(Locale.L("mainmenu.cardview.carddesc"));
        howToGetLabel.SetTextEx(Locale.L("mainmenu.cardview.howtoget"));
        cardDescLabel.SetTextEx(Locale.L("mainmenu.cardview.carddesc"));
    }

    /// <summary>
    /// Earlier click and hold handlers are reset before the new ones are bound. The three stat tip
    /// colliders show a localized word tip while held, and their clicks are also routed to the
    /// paging and neighbour-card handlers.
    /// </summary>
    private void InitButtonEvents()
    {
        btnBack.ResetOnClick();
        btnShowMore.ResetOnClick();
        goRightButton.ResetOnClick();
        goLeftButton.ResetOnClick();
        btnShowLeft.ResetOnClick();
        btnShowRight.ResetOnClick();
        hpTipCollider.ResetOnHoldHover();
        rcvTipCollider.ResetOnHoldHover();
        atkTipCollider.ResetOnHoldHover();

        btnBack.OnClick(OnClickBtnBack);
        btnShowMore.OnClick(OnBtnShowMoreInfo);
        goRightButton.OnClick(ArrowGoRight);
        goLeftButton.OnClick(ArrowGoLeft);
        btnShowLeft.OnClick(OnBtnShowLeft);
        btnShowRight.OnClick(OnBtnShowRight);
        atkTipCollider.OnClick(ArrowGoLeft);
        rcvTipCollider.OnClick(OnBtnShowLeft);
        hpTipCollider.OnClick(OnBtnShowRight);


        atkTipCollider.gameObject.OnHoldTip((bool o) =>
        {
            SetTipVisible(o, Locale.L("mainmenu.cardview.hpbar.tip"));
        });

        rcvTipCollider.gameObject.OnHoldTip((bool o) =>
        {
            SetTipVisible(o, Locale.L("mainmenu.cardview.rcvbar.tip"));
        });

        hpTipCollider.gameObject.OnHoldTip((bool o) =>
        {
            SetTipVisible(o, Locale.L("mainmenu.cardview.hpbar.tip"));
        });
    }

    /// <summary>
    /// When the hold ends (isVisible false), null is passed so the icon tip is cleared.
    /// </summary>
    private void SetTipVisible(bool isVisible, string info)
    {
        if (isVisible)
            Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.WordTip(info));
        else
            Bean<UITipMan>.Instance.ShowIconTip(null);
    }
    /// <summary>
    /// Goes back through the main menu navigator with a fade, passing a null result.
    /// </summary>
    private void OnClickBtnBack()
    {
        Bean<SceneMainMenu>.Instance.NavigatorReturnWithFade(null);
    }

    #region MonoBehaviour
    /// <summary>
    /// Subscribes OnDragFinished so isMoreInfoState follows each drag. uiCenterOnChild is found in
    /// Start, and Show calls Start before SetActive(true), so the component is already found when
    /// this runs from Show.
    /// </summary>
    protected void OnEnable()
    {
        if (monsterViewRoot != null)
        {
            monsterViewRoot.SetActive(true);
        }

        //  此处注册拖动的回调
        if (uiCenterOnChild)
        {
            uiCenterOnChild.onFinished += OnDragFinished;
        }
    }

    /// <summary>
    /// Removes the same handler, so repeated enable and disable cycles never stack duplicate
    /// callbacks, and hides the monster model along with the view.
    /// </summary>
    protected void OnDisable()
    {
        if (monsterViewRoot != null)
        {
            monsterViewRoot.SetActive(false);
        }

        //  此处取消拖动的回调
        if (uiCenterOnChild)
        {
            uiCenterOnChild.onFinished -= OnDragFinished;
        }
    }
    #endregion

    #region IUIElem

    public String Title { get; private set; }

    /// <summary>
    /// Deactivating the object also triggers OnDisable, which unsubscribes the drag callback.
    /// </summary>
    public void Hide()
    {
        monsterViewRoot.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// No show or hide animation; the coroutine ends at once.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public System.Object Command { get; private set; }

    /// <summary>
    /// Start runs first so components and handlers exist before HandleCommand fills them. A command
    /// of any other type only activates the view and leaves Command and the page content unchanged.
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        gameObject.SetActive(true);
        if (command is CmdCardView)
        {
            Command = command;
            HandleCommand(command as CmdCardView);
        }
    }

    #endregion

    /// <summary>
    /// 具体处理卡片view的函数
    /// </summary>
    /// <param name="command"></param>
    void HandleCommand(CmdCardView command)
    {
        // Asserts run before anything changes. cmd is assigned first because every Refresh method
        // reads it, and ChangeCardView comes back here for each card switch, so the whole page is
        // refilled for every card.
        Global.Assert(command != null);
        cmd = command;
        var card = command.card;
        Global.Assert(card != null);

        //  切换状态为信息为普通模式
        isMoreInfoState = false;

        // Snaps the panel back to its first page, matching the false state set above.
        ResetDraggablePage();
        // Falls back to the card name when the command has no title.
        Title = command.title ?? card.Name;
        RefreshUIStatus();
        RefreshPageContent(card);

        uiMonsterView.SetLayout(GUICardMonsterView.Layout.MONSTER);
        uiMonsterView.SetCard(card);
    }

    /// <summary>
    /// SpringPanel.Begin moves the panel to x = 0, y = 0 at its current z, with a large spring
    /// strength so it settles almost at once.
    /// </summary>
    void ResetDraggablePage()
    {
        if (draggablePage != null)
        {
            SpringPanel.Begin(draggablePage.gameObject, new Vector3(0, 0, draggablePage.gameObject.transform.localPosition.z), 10000);
        }

    }

    /// <summary>
    /// Example: three buttons and five menus log a warning, fill buttons 0 to 2 and set status to
    /// 3. An empty menus array sets status to 0, the same value as having no menus.
    /// </summary>
    void RefreshUIStatus()
    {
        //  使用CmdCardView.menus中的MenuItem依次替换掉buttons上的menu，其余关闭
        if (cmd.menus != null)
        {
            if (cmd.menus.Length > buttons.Length)
            {
                LogMan.Warning("GUICardView cannot handle more than " + buttons.Length + " menus. Extra menus will be ignored");
            }

            var usedButtons = 0;
            for (; usedButtons < buttons.Length && usedButtons < cmd.menus.Length; ++usedButtons)
            {
                var menu = cmd.menus[usedButtons];
                var button = buttons[usedButtons];

                // The label shows the menu's ToString, and the old click handler is cleared before
                // the menu's handler is bound, so a reused button never fires an earlier card's
                // action.
                button.GetComponentInChildrenEx<UILabel>().text = menu.ToString();
                button.ResetOnClick();
                button.OnClick(menu.OnClick);
            }

            status.CurrentStatus = usedButtons;
        }
        else
        {
            status.CurrentStatus = UI_SHOW_BASE_INFO;
        }
    }

    /// <summary>
    /// Order matters: RefreshCardEquipArea runs after RefreshCardNameAndIcon and can overwrite
    /// cardName with a name that carries the evolve suffix.
    /// </summary>
    void RefreshPageContent(DataCard card)
    {
        RefreshCardNameAndIcon(card);
        RefreshViewLeftAndRightButton(card);
        RefreshCardDesc(card);
        RefreshCardStar(card);
        RefreshCardPropertyInfo(card);
        RefreshCardSkillInfo(card);
        RefreshCardLeaderSkill(card);
        RefreshCardRelatedEvolvedGroup(card);
        RefreshCardEquipArea(card);
    }

    /// <summary>
    /// friendName shows the raw command title, which may be null, whereas Title in HandleCommand
    /// falls back to the card name. The icon's bottom caption is the level, for example "Lv.25",
    /// and its hold callback returns false.
    /// </summary>
    void RefreshCardNameAndIcon(DataCard card)
    {
        friendName.SetTextEx(cmd.title);
        cardName.SetTextEx(card.Name);

        var starNumber = String.Format("Lv.{0}", card.lv.ToString());
        uiCardIcon.SetIcon(IconUtils.ToDisplayIconEx(card, bottom: starNumber, onHold: () => false));
    }

    /// <summary>
    /// Finds the shown card's id among the list keys and picks neighbours that wrap around, in key
    /// enumeration order, storing them on cmd for the side buttons. With fewer than two entries, or
    /// when the id is absent, both buttons are hidden.
    /// </summary>
    void RefreshViewLeftAndRightButton(DataCard card) {
        var isCardCanSwitch = false;
        var cssStarsCanSwitch = false;

        if(cmd.cardIdLevelList != null) {
            var count = cmd.cardIdLevelList.Count;
            if (count > 1) {
                var cardIdList = cmd.cardIdLevelList.Keys.ToList();
                var indexCardId = cardIdList.IndexOf(card.id);
                if (indexCardId != -1) {
                    isCardCanSwitch = true;
                    // Index 0 takes the last entry as its previous card, and the last index takes
                    // entry 0 as its next. Example with keys [5, 8, 13]: showing 5 gives previous
                    // 13 and next 8, and showing 13 gives previous 8 and next 5.
                    int before = indexCardId == 0 ? count - 1 : indexCardId - 1;
                    int next = indexCardId == count - 1 ? 0 : indexCardId + 1;

                    var beforeCardId = cardIdList[before]; var beforeCardLv = cmd.cardIdLevelList[beforeCardId];
                    var nextCardId = cardIdList[next]; var nextCardLv = cmd.cardIdLevelList[nextCardId];
                    // Only id and level are known here, so the neighbours are built with every
                    // other constructor argument set to zero.
                    cmd.BeforeShowCard = new DataCard(0, beforeCardId, beforeCardLv, 0, 0, 0, 0, 0, 0);;
                    cmd.NextShowCard = new DataCard(0, nextCardId, nextCardLv, 0, 0, 0, 0, 0, 0);;

                    var cardSuite = Bean<CardMan>.Instance.GetCardSuite(card.id);
                    // Star sprites appear only when both neighbours belong to the shown card's
                    // suite. A star count of 0, or one at or beyond starSpriteNames.Length, leaves
                    // that sprite's previous name in place.
                    if (cardSuite != null && cardSuite.cards.Contains(beforeCardId) && cardSuite.cards.Contains(nextCardId)) {
                        cssStarsCanSwitch = true;
                        //set star images
                        if (cssStarsCanSwitch) {
                            var beforeCardStar = cmd.BeforeShowCard.Conf.star; var nextCardStar = cmd.NextShowCard.Conf.star;
                            if (beforeCardStar > 0 && beforeCardStar < starSpriteNames.Length) {
                                uiShowLeftSprite.spriteName = starSpriteNames[beforeCardStar];
                            }
                            if (nextCardStar > 0 && nextCardStar < starSpriteNames.Length) {
                                uiShowRightSprite.spriteName = starSpriteNames[nextCardStar];
                            }
                        }
                    }
                }
            }
        }else if(cmd.smallDataCardList != null) {
            // Same wrap-around selection, but the neighbours are the stored DataCard objects
            // themselves rather than rebuilt minimal cards.
            var count = cmd.smallDataCardList.Count;
            if (count > 1) {
                var cardIdList = cmd.smallDataCardList.Keys.ToList();
                var indexCardId = cardIdList.IndexOf(card.id);
                if (indexCardId != -1) {
                    isCardCanSwitch = true;
                    int before = indexCardId == 0 ? count - 1 : indexCardId - 1;
                    int next = indexCardId == count - 1 ? 0 : indexCardId + 1;

                    var beforeCardId = cardIdList[before]; 
                    var nextCardId = cardIdList[next]; 
                    cmd.BeforeShowCard = cmd.smallDataCardList[beforeCardId];
                    cmd.NextShowCard = cmd.smallDataCardList[nextCardId];

                    var cardSuite = Bean<CardMan>.Instance.GetCardSuite(card.id);
                    if (cardSuite != null && cardSuite.cards.Contains(beforeCardId) && cardSuite.cards.Contains(nextCardId)) {
                        cssStarsCanSwitch = true;
                        //set star images
                        if (cssStarsCanSwitch) {
                            var beforeCardStar = cmd.BeforeShowCard.Conf.star; var nextCardStar = cmd.NextShowCard.Conf.star;
                            if (beforeCardStar > 0 && beforeCardStar < starSpriteNames.Length) {
                                uiShowLeftSprite.spriteName = starSpriteNames[beforeCardStar];
                            }
                            if (nextCardStar > 0 && nextCardStar < starSpriteNames.Length) {
                                uiShowRightSprite.spriteName = starSpriteNames[nextCardStar];
                            }
                        }
                    }
                }
            }
        }

        // Both side buttons share one flag, so the card can be paged in both directions or in
        // neither; the star sprites follow the stricter suite check.
        btnShowRight.SetActiveEx(isCardCanSwitch);
        btnShowLeft.SetActiveEx(isCardCanSwitch);
        uiShowRightSprite.SetActiveEx(cssStarsCanSwitch);
        uiShowLeftSprite.SetActiveEx(cssStarsCanSwitch);

    }
    /// <summary>
    /// The configured description is itself a locale key and is translated here.
    /// </summary>
    void RefreshCardDesc(DataCard card)
    {
        cardDescValue.SetTextEx(Locale.L(card.Conf.description));
    }

    /// <summary>
    /// Uses the same sprite table as the neighbour buttons, indexed by the card's configured star
    /// count.
    /// </summary>
    void RefreshCardStar(DataCard card)
    {
        starSprite.spriteName = starSpriteNames[card.Conf.star];
    }

    /// <summary>
    /// The race name comes from the race config through a locale key. The viewer's role level is
    /// passed to each base-stat formula, so the base values depend on that level as well as on the
    /// card.
    /// </summary>
    void RefreshCardPropertyInfo(DataCard card)
    {
        cardRaceLabel.SetTextEx(Locale.L(Config.Get<ConfRace>(card.Conf.race_id).name));
        int level = data.net.role.level;
        //  计算攻击力
        RefreshCardAtkValueAndIcon(card, level);
        //  计算回复
        RefreshCardRcvValue(card, level);
        //  计算HP
        RefreshCardHpValue(card, level);
        //  计算EXP
        RefreshCardExp(card);
    }

    /// <summary>
    /// Uses one of two scales. Below card_view_atk_low, the low sprites are used and both values
    /// are measured against the low threshold; otherwise the high sprites and the high threshold
    /// are used. Example with a low threshold of 1000: an attack of 800 takes the low scale and
    /// 1200 takes the high scale. The base-value background bar is hidden, but its value is still
    /// set on the same scale.
    /// </summary>
    void RefreshCardAtkValueAndIcon(DataCard card, int roleLevel)
    {
        atkIcon.SetSpriteNameEx(AtlasPath.GetAtkSprite(card.Type), false);

        Int64 atkNow = card.Atk;
        Int64 baseAtk = card.Conf.BaseAtk(roleLevel);
        atkValue.SetTextEx(string.Format("{0}", atkNow.ToString()));
        atkBgBar.SetActiveEx(false);
        
        if(atkNow < Config.cardconst.card_view_atk_low) {
            atkBarSprite.spriteName    = Config.cardconst.default_card_view_bar_low;
            atkBgBarSprite.spriteName  = Config.cardconst.default_card_view_bar_bg_low;
            atkBar.sliderValue  = MathUtil.GetBarSliderValue(atkNow, Config.cardconst.card_view_atk_low);
            atkBgBar.sliderValue = MathUtil.GetBarSliderValue(baseAtk, Config.cardconst.card_view_atk_low);
        }else {
            atkBarSprite.spriteName    = Config.cardconst.default_card_view_bar_high;
            atkBgBarSprite.spriteName  = Config.cardconst.default_card_view_bar_bg_high;
            atkBar.sliderValue  = MathUtil.GetBarSliderValue(atkNow, Config.cardconst.card_view_atk_high);
            atkBgBar.sliderValue = MathUtil.GetBarSliderValue(baseAtk, Config.cardconst.card_view_atk_high);
        }
    }

    /// <summary>
    /// Same two-scale scheme as attack, using the card's Heal value, BaseHeal and the rcv
    /// thresholds; the locals named atkNow and baseAtk hold heal values here.
    /// </summary>
    void RefreshCardRcvValue(DataCard card, int roleLevel)
    {

        Int64 atkNow = card.Heal;
        Int64 baseAtk = card.Conf.BaseHeal(roleLevel);
        rcvValue.SetTextEx(string.Format("{0}", atkNow.ToString()));
        rcvBgBar.SetActiveEx(false);
        
        if(atkNow < Config.cardconst.card_view_rcv_low) {
            rcvBarSprite.spriteName    = Config.cardconst.default_card_view_bar_low;
            rcvBgBarSprite.spriteName  = Config.cardconst.default_card_view_bar_bg_low;
            rcvBar.sliderValue  = MathUtil.GetBarSliderValue(atkNow, Config.cardconst.card_view_rcv_low);
            rcvBgBar.sliderValue = MathUtil.GetBarSliderValue(baseAtk, Config.cardconst.card_view_rcv_low);
        }else {
            rcvBarSprite.spriteName    = Config.cardconst.default_card_view_bar_high;
            rcvBgBarSprite.spriteName  = Config.cardconst.default_card_view_bar_bg_high;
            rcvBar.sliderValue  = MathUtil.GetBarSliderValue(atkNow, Config.cardconst.card_view_rcv_high);
            rcvBgBar.sliderValue = MathUtil.GetBarSliderValue(baseAtk, Config.cardconst.card_view_rcv_high);
        }
    }

    /// <summary>
    /// Same two-scale scheme again, using Hp, BaseHp and the hp thresholds.
    /// </summary>
    void RefreshCardHpValue(DataCard card, int roleLevel)
    {

        Int64 atkNow = card.Hp;
        Int64 baseAtk = card.Conf.BaseHp(roleLevel);
        hpValue.SetTextEx(string.Format("{0}", atkNow.ToString()));
        hpBgBar.SetActiveEx(false);
        
        if(atkNow < Config.cardconst.card_view_hp_low) {
            hpBarSprite.spriteName    = Config.cardconst.default_card_view_bar_low;
            hpBgBarSprite.spriteName  = Config.cardconst.default_card_view_bar_bg_low;
            hpBar.sliderValue  = MathUtil.GetBarSliderValue(atkNow, Config.cardconst.card_view_hp_low);
            hpBgBar.sliderValue = MathUtil.GetBarSliderValue(baseAtk, Config.cardconst.card_view_hp_low);
        }else {
            hpBarSprite.spriteName    = Config.cardconst.default_card_view_bar_high;
            hpBgBarSprite.spriteName  = Config.cardconst.default_card_view_bar_bg_high;
            hpBar.sliderValue  = MathUtil.GetBarSliderValue(atkNow, Config.cardconst.card_view_hp_high);
            hpBgBar.sliderValue = MathUtil.GetBarSliderValue(baseAtk, Config.cardconst.card_view_hp_high);
        }
    }

    /// <summary>
    /// Shows the experience gained in this level against the amount needed to level up: 30 of 120
    /// gives "30/120" and a bar at 0.25. When the needed amount is 0 or less, the label shows "0"
    /// and the bar is empty, so the division is skipped.
    /// </summary>
    void RefreshCardExp(DataCard card)
    {
        Int64 exp = card.exp_in_current_lv;
        Int64 upgradeExp = card.CurrentLevelUpgradeExp;
        if (upgradeExp > 0)
        {
            expValue.SetTextEx(
                    string.Format("{0}/{1}", exp.ToString(), upgradeExp.ToString()));
            expBar.sliderValue = ((float)exp) / ((float)upgradeExp);
        }
        else
        {
            expValue.SetTextEx("0");
            expBar.sliderValue = 0f;
        }
    }

    /// <summary>
    /// Without a skill, only the name switches to the empty-skill text; the CD, description and
    /// use-limit widgets are hidden, so their old text from an earlier card is never seen. The use
    /// limit is shown only for skills with a finite use count, its value falls back to 0 without a
    /// skill, and the icon is set in either case.
    /// </summary>
    void RefreshCardSkillInfo(DataCard card)
    {
        var skill = card.CardSkill;
        var hasSkill = skill != null;
        if (hasSkill)
        {
            skillCdValue.SetTextEx(card.SkillNormalCd.ToString());
            skillName.SetTextEx(Locale.L(skill.name));
            skillDescription.SetTextEx(Locale.L(skill.desc));
        }
        else
        {
            skillName.SetTextEx(Locale.L("mainmenu.cardview.skill.empty"));
        }

        //cd 信息 和 cd文本隐藏
        skillCdLabel.SetActiveEx(hasSkill);
        skillCdValue.SetActiveEx(hasSkill);

        //描述隐藏
        skillDescription.SetActiveEx(hasSkill);
        //limit  有的
        skillLimitLabel.SetActiveEx(hasSkill && !skill.IsInfiniteUseCount);
        skillLimitValue.SetActiveEx(hasSkill && !skill.IsInfiniteUseCount);
        skillLimitValue.SetTextEx(hasSkill ? card.SkillCount : 0);
        iconCardSkill.SetSpriteNameEx(card.CardSkillIcon);
    }

    /// <summary>
    /// Follows the active-skill layout: the icon is set whether or not a leader skill exists, the
    /// name falls back to the empty text, and the description is hidden when there is no leader
    /// skill.
    /// </summary>
    void RefreshCardLeaderSkill(DataCard card)
    {
        var hasLeaderSkill = card.LeaderSkill != null;
        iconCardLeaderSkill.SetSpriteNameEx(card.CardLeaderSkillIcon);
        if (hasLeaderSkill)
        {
            leaderSkillName.SetTextEx(card.LeaderSkillName);
            leaderSkillDescription.SetTextEx(card.LeaderSkillDesc);
        }
        else
        {
            leaderSkillName.SetTextEx(Locale.L("mainmenu.cardview.lskill.empty"));
        }

        leaderSkillDescription.SetActiveEx(hasLeaderSkill);
    }

    /// <summary>
    /// Lays the card's evolution suite out along the evolveIcons row, starting at the slot that
    /// matches the suite's base star. Suite members other than the shown card become clickable
    /// previews, and every slot outside the suite is hidden.
    /// </summary>
    void RefreshCardRelatedEvolvedGroup(DataCard card)
    {
        var suite = Bean<CardMan>.Instance.GetCardSuite(card.id);
        // Without a suite, every icon and arrow is hidden and the area's position is left as it
        // was.
        if (suite == null)
        {
            foreach (var icon in evolveIcons) icon.SetActiveEx(false);
            foreach (var arrow in evolveArrows) arrow.SetActiveEx(false);
            return;
        }
        var count = suite.cards.Length;
        // Zero-based slot of the suite's first card; for example, base_star 3 gives slot 2.
        var base_star = suite.base_star - 1;
        var arrow_num = evolveArrows.Length;
        var position = new int[CONST_POS_NUM_LARGER_THAN_UI];
        var empty_text = Locale.L("mainmenu.cardviewandcultivate.card.empty");

        if (evolveArea != null)
        {
            var position1 = evolveArea.transform.localPosition;
            // Shifts the row left by 50 units per leading empty slot; base_star 3 gives x = -100.
            position1.x = -(50 * base_star);   
            evolveArea.transform.localPosition = position1;         
        }

        for (int i = 0; i < evolveIcons.Length; ++i){
            // Slot i holds suite.cards[i - base_star] and is marked occupied so the arrow pass
            // below can join it to its neighbour. Example: three cards with slot base 2 fill slots
            // 2, 3 and 4.
            if (i >= base_star && (i < base_star + count)){
                if (i < CONST_POS_NUM_LARGER_THAN_UI){
                    position[i] = 1;
                }

                var nextCard = Config.Get<ConfCard>(suite.cards[i - base_star]);
                if (nextCard != null){
                    // Other suite members are shown at the shown card's level, and a tap or hold
                    // switches the whole view to that card through ChangeCardView.
                    if (nextCard.id != card.Conf.id){
                        var fakeCard = new DataCard(0, nextCard.id, card.lv, 0, 0, 0, 0, 0, 0);
                        evolveIcons[i].SetActiveEx(true);
                        evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(fakeCard,
                                                                         bottom: null,
                                                                         onClick: () => { Co.Start(ChangeCardView(fakeCard)); },
                                                                         onHold: () => {
                                                                            Co.Start(ChangeCardView(fakeCard));
                                                                            return true;
                        }));
                        if (i < arrow_num){
                            evolveArrows[i].SetActiveEx(true);
                        }
                    }
                    else{
                        if (i < arrow_num){
                            evolveArrows[i].SetActiveEx(true);
                        }

                        // The card being viewed is drawn from its config with no click or hold
                        // action.
                        evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(nextCard));
                        evolveIcons[i].SetActiveEx(true);
                    }
                }
                else{
                    // A suite id missing from config still takes its slot, with a blank icon.
                    if (i < arrow_num){
                        evolveArrows[i].SetActiveEx(true);
                    }

                    evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(string.Empty));
                    evolveIcons[i].SetActiveEx(true);
                }
            }
            else{
                evolveIcons[i].SetActiveEx(false);
                if (i < arrow_num){
                    evolveArrows[i].SetActiveEx(false);
                }
                // Unused slots get the empty placeholder caption even while hidden.
                evolveIcons[i].SetIcon(IconUtils.ToDisplayIconEx(string.Empty, empty_text));
            }
        }


        // Overrides the arrow states set in the loop: arrow i shows only when slots i and i + 1
        // are both occupied. Example: occupied slots 2 to 4 show arrows 2 and 3. The i + 1 <
        // CONST_POS_NUM_LARGER_THAN_UI test is checked first, keeping position[i + 1] inside the
        // array.
        for (int i = 0; i < evolveArrows.Length; ++i){
            var isShow = (i + 1 < CONST_POS_NUM_LARGER_THAN_UI)
                    && position[i] == 1 && position[i + 1] == 1;
            evolveArrows[i].SetActiveEx(isShow);
        }
    }

    /// <summary>
    /// Run through Co.Start. The content swap happens while the screen is faded, and the same
    /// command object is reused, so title, menus and card list carry over while the card, its
    /// neighbours and the page are recomputed.
    /// </summary>
    IEnumerator ChangeCardView(DataCard newCard)
    {
        yield return SceneFade.Instance.FadeIn();
        cmd.card = newCard;
        HandleCommand(cmd);
        yield return SceneFade.Instance.FadeOut();
    }

    /// <summary>
    /// Hidden outright when the card has no evolve level and all four slots are empty, or when
    /// serial is 0 or less. Otherwise the suite's equip_evolves entry at index card_evolve picks
    /// the config whose four item ids fill the four equip widgets. No suite, card_evolve equal to
    /// the entry count, a missing config, or widget and id counts other than 4 each hide the area.
    /// </summary>
    void RefreshCardEquipArea(DataCard card)
    {
        if (card.card_evolve == 0
             && card.card_equipe_slot1 == 0
             && card.card_equipe_slot2 == 0
             && card.card_equipe_slot3 == 0
             && card.card_equipe_slot4 == 0)
        {
            equipArea.SetActiveEx(false);
            return;
        }

        if (card.serial > 0)
        {
            var suite = Bean<CardMan>.Instance.GetCardSuite(card.id);
            if (suite != null)
            {
                var equip_evolves_num = suite.equip_evolves.Length;
                // card_evolve may equal equip_evolves.Length; that value passes the assert and is
                // handled below by hiding the area.
                Global.Assert(card.card_evolve >= 0 && card.card_evolve <= equip_evolves_num);
                if (card.card_evolve < equip_evolves_num)
                {
                    var equip = Config.Get<ConfEquipEvolve>(suite.equip_evolves[card.card_evolve]);
                    if (equip != null)
                    {
                        var uiItemNum = equipItems.Length;
                        var equipItemNum = equip.evolve_equip_item_id.Length;
                        if (uiItemNum == 4 && equipItemNum == 4)
                        {
                            equipArea.SetActiveEx(true);
                            // Overwrites the name set by RefreshCardNameAndIcon with a localized
                            // form carrying a "+N" suffix, for example "+2" for card_evolve 2, or
                            // no suffix at evolve 0.
                            cardName.SetTextEx(Locale.L("mainmenu.cardview.card.name", card.Name, card.card_evolve > 0 ? "+" + card.card_evolve.ToString() : String.Empty));
                            // Slot numbers are passed 1-based, and a slot counts as filled when
                            // its card field is above 0.
                            equipItems[0].DataUpdate(1, equip.evolve_equip_item_id[0], (card.card_equipe_slot1 > 0), card, null);
                            equipItems[1].DataUpdate(2, equip.evolve_equip_item_id[1], (card.card_equipe_slot2 > 0), card, null);
                            equipItems[2].DataUpdate(3, equip.evolve_equip_item_id[2], (card.card_equipe_slot3 > 0), card, null);
                            equipItems[3].DataUpdate(4, equip.evolve_equip_item_id[3], (card.card_equipe_slot4 > 0), card, null);
                        }
                        else
                        {
                            equipArea.SetActiveEx(false);
                        }
                    }
                    else
                    {
                        equipArea.SetActiveEx(false);
                    }
                }
                else
                {
                    equipArea.SetActiveEx(false);
                }
            }
            else
            {
                equipArea.SetActiveEx(false);
            }

            // Buffs are refreshed for every card with serial above 0, even when the equip area
            // itself was hidden above.
            RefreshCardEquipBuffs(card);
        }
        else
        {
            equipArea.SetActiveEx(false);
        }
    }


    /// <summary>
    /// Fills buff icons from the left in a fixed order: initial skill CD reduction, skill CD
    /// reduction, skill use increase, initial red, green, blue, yellow and purple energy, then
    /// battle-complete heal. Each positive value takes the next free icon until the icons run out,
    /// and zero or negative values take none. Example: a skill CD reduction of 2 plus a heal of 5
    /// fill icons 0 and 1.
    /// </summary>
    void RefreshCardEquipBuffs(DataCard card)
    {
        var iconNum = buffIcons.Length;
        var activeIconNum = 0;
        // Every icon is hidden first, so icons from a previously shown card do not linger.
        for (int i = 0; i < iconNum; ++i)
        {
            buffIcons[i].SetActiveEx(false);
        }

        Func<bool, bool> onHoldTip;
        var skill_cd = card.EquipSkillCDInitDec;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            // Copied into a block-local so the closure keeps this value; skill_cd itself is
            // reassigned for each following property.
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                // Shows the buff tip with this value while held and passes null to clear it on
                // release.
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_INIT_DEC, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_CD_INIT_DEC], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipSkillCDDec;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_DEC, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_CD_DEC], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipSkillCountInc;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_SKILL_LIMIT_INC, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_SKILL_LIMIT_INC], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipEnergyStoreRedInit;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_RED_INIT], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipEnergyStoreGreenInit;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_GREEN_INIT], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipEnergyStoreBlueInit;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_BLUE_INIT], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipEnergyStoreYellowInit;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_YELLOW_INIT], onHoldHover: onHoldTip), false);
        }

        skill_cd = card.EquipEnergyStorePurpleInit;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_ENERGY_STORE_PURPLE_INIT], onHoldHover: onHoldTip), false);
        }


        skill_cd = card.EquipBattleCompleteHeal;
        if (skill_cd > 0 && activeIconNum < iconNum && buffIcons[activeIconNum] != null)
        {
            int tempPropertyValue = skill_cd;
            var icon = buffIcons[activeIconNum++];
            onHoldTip = (bool b) =>
            {
                Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.BuffIconTip(EquipPropertyType.EQUIP_PROPERTY_BATTLE_FINISH_HEAL, tempPropertyValue) : null);
                return true;
            };
            icon.SetIcon(IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_EQUIP_BUFF_BATTLE_FINISH_HEAL], onHoldHover: onHoldTip), false);
        }

        // Only the icons actually filled are shown, keeping them in one run from index 0.
        for (int i = 0; i < activeIconNum; ++i)
        {
            buffIcons[i].SetActiveEx(true);
        }
    }

    /// <summary>
    /// Shows a word tip while visible; otherwise it hides the tip through HideIconTip instead of
    /// passing null.
    /// </summary>
    void SetBuffTipVisible(bool isVisible, string tip, bool forClick = false)
    {
        if (isVisible)
            Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.WordTip(tip));
        else
            Bean<UITipMan>.Instance.HideIconTip();
    }

    /// <summary>
    /// Snaps panelPage back to x = 0, y = 0 at its current z, with the same spring call as
    /// ResetDraggablePage.
    /// </summary>
    void ResetPage()
    {
        if (panelPage != null)
        {
            SpringPanel.Begin(panelPage.gameObject, new Vector3(0, 0, panelPage.gameObject.transform.localPosition.z), 10000);
        }
    }
    
    /// <summary>
    /// Sets the horizontal drag amount past halfway (0.6) and recentres, so UICenterOnChild snaps
    /// to the right-hand page; OnDragFinished updates isMoreInfoState when centring finishes.
    /// </summary>
    void ArrowGoRight()
    {
        //向右拖动   draggablePage --->  [1]
        if (panelPage != null)
        {
            if (uiDraggablePanel)
            {
                uiDraggablePanel.SetDragAmount(0.6f, 0, false);
            }

            if(uiCenterOnChild)
            {
                uiCenterOnChild.Recenter();
            }
        }
    }

    /// <summary>
    /// Mirror of ArrowGoRight: 0.4 is short of halfway, so recentring lands on the left-hand page.
    /// </summary>
    void ArrowGoLeft()
    {
        //向左拖动   draggablePage <--- [0]
        if (panelPage != null)
        {
            if (uiDraggablePanel)
            {
                uiDraggablePanel.SetDragAmount(0.4f, 0, false);
            }

            if(uiCenterOnChild)
            {
                uiCenterOnChild.Recenter();
            }
        }
    }

    /// <summary>
    /// Toggles between the two pages: from the extra-info page it drags to 0.4 to go back left,
    /// otherwise to 0.6 to go right. The click is ignored while the SpringPanel is still enabled,
    /// so a toggle cannot start during a move.
    /// </summary>
    void OnBtnShowMoreInfo()
    {
        ExtractSpringPanelIfNull();
        //  此处需要加入Panel动画过程中点击switch button是否会产生bug的问题在内，需要Ignore操作
        if (uiSpringPanel != null && uiSpringPanel.enabled)
        {
            return;
        }

        //  找到panel后操作
        if (draggablePage != null)
        {
            if(uiDraggablePanel != null)
            {
                uiDraggablePanel.SetDragAmount(isMoreInfoState ? 0.4f : 0.6f, 0, false);
            }

            if(uiCenterOnChild != null)
            {
                uiCenterOnChild.Recenter();
            }
        }
    }

    /// <summary>
    /// The panel counts as on the extra-info page once its x is less than minus half a cell width.
    /// Example: with cellWidth 600 the threshold is -300, so resting at -600 sets true and resting
    /// at 0 sets false.
    /// </summary>
    void OnDragFinished()
    {
        if (draggablePage != null && uiGrid != null)
        {
            isMoreInfoState = draggablePage.transform.localPosition.x < ( - uiGrid.cellWidth / 2f) ? true : false;
        }
    }

    /// <summary>
    /// Bound as click handler on the left neighbour button and on the recover tip collider.
    /// </summary>
    void OnBtnShowLeft()
    {
        DoShowLeftCard();
    }

    /// <summary>
    /// Bound as click handler on the right neighbour button and on the HP tip collider.
    /// </summary>
    void OnBtnShowRight()
    {
        DoShowRightCard();
    }
    /// <summary>
    /// Opens the previous card stored by RefreshViewLeftAndRightButton; when none is stored, the
    /// button is hidden instead.
    /// </summary>
    void DoShowLeftCard() {
        var beforeShowCard = cmd.BeforeShowCard;
        if (beforeShowCard != null) {
            Co.Start(ChangeCardView(beforeShowCard));
        } else {
            btnShowLeft.SetActiveEx(false);
        }
    }
    /// <summary>
    /// Opens the next stored card the same way, or hides the right button when none is stored.
    /// </summary>
    void DoShowRightCard() {
        var nextShowCard = cmd.NextShowCard;
        if (nextShowCard != null) {
            Co.Start(ChangeCardView(nextShowCard));
        } else {
            btnShowRight.SetActiveEx(false);
        }
    }
}
