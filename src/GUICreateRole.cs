/*
 * Runs the character-creation screen in two stages. First the player picks a team card, then the
 * chosen character appears and a name and an optional invite code can be entered.
 * GUISelectRoleCard card clicks and GUISwitchRole selection changes feed into each other. The
 * first card click shows a role, and the resulting selection event starts the animated move to the
 * name stage; later clicks animate role switches. CreateRole must be called to get a WaitResult,
 * which submit completes with the name, team index and code once they pass the checks.
 */
using UnityEngine;


using Dravonix;
using Dravonix.Unity;
using S = System;

public class GUICreateRole : MonoBehaviour
{
    const int UI_SELECT_TEAM = 0;
    const int UI_INPUT_NAME = 1;
    const int INVITE_CODE_CONST_LENGTH = 6;

    [HasComponent(typeof(GUISelectRoleCard))]
    public GameObject cardSelect;

    [HasComponent(typeof(GUISwitchRole))]
    public GameObject roleSwitcher;

    public GameObject uiStatusRoot;
    public UIStatus cardStatus;

    public GameObject bg;
    public GameObject cardsNameArea;
    public GameObject cardIcons;

    public UIInput playerName;
    public UIInput inviteCode;
    public Collider nextRole;
    public Collider prevRole;
    public Collider submitBtn;
    public Collider rollName;



    GUISelectRoleCard uiCardSelect;
    GUISwitchRole uiSwitchRole;

    bool started = false;
    ConfNewRoleTeam selection;


    public GUICreateRole() { }


    public int SelectionIndex { get { return uiSwitchRole.SelectionIndex; } }

    public void Awake()
    {
        Bean<SceneCreateRole>.Instance.OnSceneAwake(this);
    }

    public void OnDestroy()
    {
        Bean<SceneCreateRole>.Instance.OnSceneDestroy();
    }

    public void Start()
    {
        if (started) return; // re-activate
        started = true;

        uiCardSelect = cardSelect.GetComponentEx<GUISelectRoleCard>();
        uiSwitchRole = roleSwitcher.GetComponentEx<GUISwitchRole>();

        // A mismatch is only logged. Later lookups into init_team_choice still assume the two
        // lengths agree.
        ChcekCardsLength();

        nextRole.OnClick(OnClickNextRole);
        prevRole.OnClick(OnClickPrevRole);
        submitBtn.OnClick(OnCreateRole);

        rollName.OnClick(OnRollName);

        uiSwitchRole.OnSelectionIndexChanged += OnSwitchRoleTryUpdateSelectionUI;
        uiCardSelect.OnCardIndexChanged += OnCardSetTryToClickIndex;

        bg.SetActiveEx(true);
        cardsNameArea.SetActiveEx(true);
        // Cards start 400 units below the origin, and SwitchStatusSelectTeamToInputName tweens
        // them back to it.
        cardIcons.transform.localPosition = new Vector3(0, -400, 0);

        playerName.maxChars = 7;

    }

    void OnRollName()
    {
        playerName.text = Config.randomnames.GetRandomName();
    }


    void OnClickNextRole()
    {
        uiSwitchRole.TryToDragDirectly(true);
    }

    void OnClickPrevRole()
    {
        uiSwitchRole.TryToDragDirectly(false);
    }

    void OnCreateRole()
    {
        // Clicks before CreateRole has set wait do nothing.
        if (wait != null)
        {
            var safe_name = StringUtil.SensitiveFilter(playerName.text);
            var text = inviteCode.text;
            // A name the filter changed is rejected. The invite code may be empty; otherwise it
            // must be exactly six characters, so "AB12CD" passes and "AB12C" is refused.
            if (!string.IsNullOrEmpty(safe_name) && safe_name != playerName.text)
            {
                Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("createrole.name.sensitive"));
            }
            else if (!string.IsNullOrEmpty(text) && !CheckInviteCodeValid(text))
            {
                Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("createrole.name.codenotvalid"));
            }
            else
            {
                wait.SetFinish(new Result { name = playerName.text, teamIndex = SelectionIndex, inviteCode = text });
            }
        }
    }

    void OnSwitchRoleTryUpdateSelectionUI()
    {
        // This is the first selection. Card clicks stay blocked until OnShowStatusInputName turns
        // them back on, so no click interrupts the move.
        if (cardStatus.CurrentStatus == UI_SELECT_TEAM)
        {
            uiCardSelect.AllowClick = false;
            selection = Config.rolecreate.init_team_choice[SelectionIndex];
            SwitchStatusSelectTeamToInputName();
        }
        else
        {
            selection = Config.rolecreate.init_team_choice[SelectionIndex];
            uiCardSelect.SetCurrentItem(SelectionIndex);
        }
    }

    void SwitchStatusSelectTeamToInputName()
    {
        uiCardSelect.SetCurrentItem(SelectionIndex);

        if (cardsNameArea != null)
            TweenAlpha.Begin(cardsNameArea, 0.5f, 1f, 0f);

        // 选中角色卡片 上浮动画后，把选角和输入名浪会的部分关掉
        if (cardIcons != null)
        {
            // The cards move to the origin over one second, and the stage switches only when that
            // finishes.
            var pos = TweenPosition.Begin(cardIcons, 1f, Vector3.zero);

            pos.method = UITweener.Method.EaseOut;
            pos.steeperCurves = true;
            pos.onFinished = o => OnShowStatusInputName();
        }
        else
        {
            OnShowStatusInputName();
        }
    }

    void OnShowStatusInputName()
    {
        // The final index is broadcast first, so the chosen card turns on its effect before the
        // stage changes and dragging is allowed.
        uiCardSelect.SendStatusChangedOver();
        bg.SetActiveEx(false);
        UIStatus.SetStatus(uiStatusRoot, UI_INPUT_NAME);
        uiSwitchRole.AllowClickAndDrag = true;
        uiSwitchRole.SetCharactersShow();
        uiSwitchRole.ResetIsDraggingValue();

        uiCardSelect.AllowClick = true;
    }

    void OnCardSetTryToClickIndex(int index)
    {
        // In the name stage a click animates a switch. Before that, it shows the role directly,
        // which raises OnSelectionIndexChanged and starts the stage change.
        if (cardStatus.CurrentStatus == UI_INPUT_NAME)
            uiSwitchRole.TryToSwitchDirectly(index);
        else
            uiSwitchRole.TryToShowDirectlyByFirstClick(index);

    }

    public void Update()
    {
        // Runs every frame, so submit is enabled only while the name field is non-empty.
        submitBtn.SetButtonEnabledEx(!string.IsNullOrEmpty(playerName.text), false);
    }

    public WaitResult<Result> CreateRole()
    {
        wait = new WaitResult<Result>();
        return wait;
    }

    WaitResult<Result> wait;
    public class Result
    {
        public string name;
        public int teamIndex;
        public string inviteCode;
    }

    void ChcekCardsLength()
    {
        if (uiCardSelect.cards.Length != Config.rolecreate.init_team_choice.Length)
        {
            LogMan.Error("ConfRoleCreate must have " + uiCardSelect.cards.Length + " choices, but " + Config.rolecreate.init_team_choice.Length + " is given.");
        }
    }

    /// <summary>
    /// Only the length is checked; the characters are not inspected.
    /// </summary>
    bool CheckInviteCodeValid(string codeStr)
    {
        if (codeStr.Length != INVITE_CODE_CONST_LENGTH)
            return false;
        return true;
    }

}
