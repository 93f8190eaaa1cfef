/*
 * Runs the fight screen: it wires the scene's UI pieces together, sends player actions to the
 * fight server and plays back the results as scheduled animations. Awake calls Init once. Init
 * resolves component references from the serialized GameObjects, builds the helper objects and
 * subscribes to button, panel and scene events. OnDestroy calls Release, which reverses the state
 * Init created. Each player action follows the same path: check it with the server, apply it, save
 * if AutoSave is on, then lock the board. The result's animations are then queued, and the last
 * scheduled step unlocks the board again.
 */
using System;
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;

/*
 * GUIFight类.
 * 继承Mono
 * 
 * 功能：显示战斗中的界面和界面上的动画效果
 * 
 * 
 */
public class GUIFight : MonoBehaviour
{
    // 战斗的时间管理
    private const string FIGHT_TIMESCALE_CONTROLLER = "Fight";

    /// <summary>
    /// Wrapped in a GUIBoardMask during Init rather than resolved to a component.
    /// </summary>
    public GameObject boardMask;
    /// <summary>
    /// Each GameObject field below with a HasComponent attribute is resolved in Init into its
    /// matching "ui" field. Only that field is used afterwards.
    /// </summary>
    [HasComponent(typeof(GUIPlayerHpBar))]
    public GameObject playerHpBar;
    [HasComponent(typeof(GUIBoard))]
    public GameObject board;
    [HasComponent(typeof(GUIBoardSelection))]
    public GameObject boardSelection;
    [HasComponent(typeof(GUIFightCardList))]
    public GameObject cardList;
    [HasComponent(typeof(GUIDungeonContainer))]
    public GameObject dungeonContainer;
    [HasComponent(typeof(GUIMonsterHudList))]
    public GameObject monsterHudList;
    [HasComponent(typeof(GUIBuffList))]
    public GameObject buffList;
    [HasComponent(typeof(GUIFightPanel))]
    public GameObject fightPanel;
    [HasComponent(typeof(GUIFightGFXLayer))]
    public GameObject gfxLayer;
    [HasComponent(typeof(GUIFightAudioPlayer))]
    public GameObject audioPlayer;
    [HasComponent(typeof(GUIFightResultPanel))]
    public GameObject resultPanel;
    [HasComponent(typeof(GUICellBorderLayer))]
    public GameObject cellBorderLayer;
    [HasComponent(typeof(GUIFightProgressPanel))]
    public GameObject progressPanel;
    [HasComponent(typeof(GUIFightStatus))]
    public GameObject status;
    [HasComponent(typeof(UIRootFillWidth))]
    public GameObject rootFillWidth;
    [HasComponent(typeof(GUIFightSettingsPanel))]
    public GameObject settingsPanel;
    [HasComponent(typeof(GUIFightCardStatusPanel))]
    public GameObject cardStatusPanel;
    [HasComponent(typeof(GUIFightGfxCallable))]
    public GameObject gfxCallable;
    [HasComponent(typeof(GUIFightCardCloseUpScene))]
    public GameObject cardCloseupScene;
    /// <summary>
    /// Init reads the Camera from this object's children into ui3DCamera, not from the root object
    /// itself.
    /// </summary>
    [HasComponent(typeof(Camera))]
    public GameObject gui3dRoot;
    [HasComponent(typeof(GUIShaker))]
    public GameObject shaker;
    [HasComponent(typeof(GUIFightAttackThermometer))]
    public GameObject fightAttackThermometer;
    [HasComponent(typeof(GUIFightConditionPanel))]
    public GameObject fightConditionPanel;
    [HasComponent(typeof(GUIFightResultTip))]
    public GameObject fightResultTip;
    [HasComponent(typeof(GUIFightBeginTip))]
    public GameObject fightBeginTip;
    [HasComponent(typeof(GUIFightLoseTip))]
    public GameObject fightLoseTip;

    /// <summary>
    /// Passed with fightBeginTip into a GUIFightBeginTip.Holder during Init.
    /// </summary>
    public GameObject fightBeginTipRoot;
    /// <summary>
    /// Gradient presets chosen by SetFontForCellType. Green serves both the green and the life cell
    /// types.
    /// </summary>
    public UIGradientLabel.GradientParams redGradient;
    public UIGradientLabel.GradientParams greenGradient;
    public UIGradientLabel.GradientParams blueGradient;
    public UIGradientLabel.GradientParams yellowGradient;
    public UIGradientLabel.GradientParams purpleGradient;

    /// <summary>
    /// These stay null until Init runs. They are NonSerialized, so the inspector never fills them.
    /// </summary>
    [NonSerialized]
    public GUIPlayerHpBar uiPlayerHpBar;
    [NonSerialized]
    public GUIBoard uiBoard;
    [NonSerialized]
    public GUIBoardSelection uiBoardSelection;
    [NonSerialized]
    public GUIFightCardList uiCardList;
    [NonSerialized]
    public GUIDungeonContainer uiDungeonContainer;
    [NonSerialized]
    public GUIMonsterHudList uiMonsterHudList;
    [NonSerialized]
    public GUIBuffList uiBuffList;
    [NonSerialized]
    public GUIFightPanel uiFightPanel;
    [NonSerialized]
    public GUIFightGFXLayer uiGfxLayer;
    [NonSerialized]
    public GUIFightAudioPlayer uiAudioPlayer;
    [NonSerialized]
    public GUIFightResultPanel uiResultPanel;
    [NonSerialized]
    public GUICellBorderLayer uiCellBorderLayer;
    [NonSerialized]
    public GUIShaker uiShaker;
    [NonSerialized]
    public GUIFightProgressPanel uiProgressPanel;
    [NonSerialized]
    public GUIFightStatus uiStatus;
    [NonSerialized]
    public UIRootFillWidth uiRootFillWidth;
    [NonSerialized]
    public GUIFightSettingsPanel uiSettingsPanel;
    [NonSerialized]
    public GUIFightCardStatusPanel uiCardStatusPanel;
    [NonSerialized]
    public GUIFightCardCloseUpScene uiCardCloseUpScene;
    [NonSerialized]
    public GUIFightAttackThermometer uiAttackStore;
    [NonSerialized]
    public GUIFightConditionPanel uiFightConditionPanel;
    [NonSerialized]
    public GUIFightResultTip uiFightResultTip;
    [NonSerialized]
    public GUIFightBeginTip.Holder beginTip;
    [NonSerialized]
    public GUIBoardMask uiBoardMask;
    [NonSerialized]
    public GUIFightLoseTip uiFightLoseTip;

    /// <summary>
    /// Set at the start of Init and cleared in Release, so repeated Init or Release calls do
    /// nothing.
    /// </summary>
    private bool isInited = false;

    #region Ani

    /// <summary>
    /// Built in Init around the GUIFightGfxCallable found on gfxCallable.
    /// </summary>
    [NonSerialized]
    public GfxCallablePool uiVisualEffects;

    #endregion

    #region uiFightFlow

    [NonSerialized]
    public FightOpMan fightOpMan;

    [NonSerialized]
    public GUIBoardInputMan inputMan;

    [NonSerialized]
    public DungeonSceneMan dungeonSceneMan;

    [NonSerialized]
    public FightElementLocator locator;

    #endregion
    [NonSerialized]
    public Transform trans;

    [NonSerialized]
    public VisualEffectAni visualEffectAni;

    /// <summary>
    /// Both cameras are turned off while the card close-up scene shows and turned back on when it
    /// hides.
    /// </summary>
    [NonSerialized]
    public Camera ui2DCamera, ui3DCamera;

    /// <summary>
    /// Queue behind Schedule and ScheduleNow. Any animation coroutine queued through this screen
    /// goes into this one instance.
    /// </summary>
    readonly AnimationSchedule schedule = new AnimationSchedule();

    /// <summary>
    /// Stays false until Init sets it to true. It controls whether each successful action writes
    /// user data.
    /// </summary>
    public bool AutoSave
    {
        get;
        set;
    }

    public bool DisableLeaderSkill
    {
        get;
        set;
    }

    public int BattleCount { get; set; }

    public DataDungeon Dungeon { get; set; }

    public DataDungeonState State { get; set; }

    #region init
    /// <summary>
    /// The order matters: the component fields and helper objects must exist before the Init calls
    /// further down, because several of those calls receive this object.
    /// </summary>
    public void Init()
    {
        // A second call, such as one made after Awake already ran, returns here and does not
        // subscribe the event handlers twice.
        if (isInited)
            return;
        isInited = true;

        AutoSave = true;

        trans = this.transform;

        // From here the component references are resolved from the serialized GameObjects.
        uiPlayerHpBar = playerHpBar.GetComponentEx<GUIPlayerHpBar>();
        uiBoard = board.GetComponentEx<GUIBoard>();
        uiBoardSelection = boardSelection.GetComponentEx<GUIBoardSelection>();
        uiCardList = cardList.GetComponentEx<GUIFightCardList>();
        uiDungeonContainer = dungeonContainer.GetComponentEx<GUIDungeonContainer>();
        uiMonsterHudList = monsterHudList.GetComponentEx<GUIMonsterHudList>();
        uiBuffList = buffList.GetComponentEx<GUIBuffList>();
        uiFightPanel = fightPanel.GetComponentEx<GUIFightPanel>();
        uiGfxLayer = gfxLayer.GetComponentEx<GUIFightGFXLayer>();
        uiAudioPlayer = audioPlayer.GetComponentEx<GUIFightAudioPlayer>();
        uiResultPanel = resultPanel.GetComponentEx<GUIFightResultPanel>();
        uiCellBorderLayer = cellBorderLayer.GetComponentEx<GUICellBorderLayer>();
        uiProgressPanel = progressPanel.GetComponentEx<GUIFightProgressPanel>();
        uiStatus = status.GetComponentEx<GUIFightStatus>();
        uiRootFillWidth = rootFillWidth.GetComponentEx<UIRootFillWidth>();
        uiSettingsPanel = settingsPanel.GetComponentEx<GUIFightSettingsPanel>();
        uiCardStatusPanel = cardStatusPanel.GetComponentEx<GUIFightCardStatusPanel>();
        uiCardCloseUpScene = cardCloseupScene.GetComponentEx<GUIFightCardCloseUpScene>();
        uiShaker = shaker.GetComponentEx<GUIShaker>();
        // Finds the 2D UI camera by the NGUI layer rather than taking it from a serialized field.
        ui2DCamera = NGUITools.FindCameraForLayer(UiMan.LayerNGUI);
        ui3DCamera = gui3dRoot.GetComponentInChildrenEx<Camera>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn, false);
        uiAttackStore = fightAttackThermometer.GetComponentEx<GUIFightAttackThermometer>();
        uiFightConditionPanel = fightConditionPanel.GetComponentEx<GUIFightConditionPanel>();
        uiFightResultTip = fightResultTip.GetComponentEx<GUIFightResultTip>();
        uiFightLoseTip = fightLoseTip.GetComponentEx<GUIFightLoseTip>();

        // init
        uiVisualEffects = new GfxCallablePool(gfxCallable.GetComponentEx<GUIFightGfxCallable>());
        // Helper objects built here need the component fields above, for example the board's input
        // manager on uiBoard.
        fightOpMan = new FightOpMan();
        inputMan = uiBoard.GetComponent<GUIBoardInputMan>();
        dungeonSceneMan = new DungeonSceneMan();
        locator = new FightElementLocator(this);
        visualEffectAni = new VisualEffectAni(this);
        beginTip = new GUIFightBeginTip.Holder(fightBeginTipRoot, fightBeginTip);
        uiBoardMask = new GUIBoardMask(boardMask);

        // These are set up after every field is resolved, since several of them take this object
        // and read its fields.
        uiBoard.Init();
        uiBoardSelection.InitHide(this);
        uiCellBorderLayer.Init(this);
        uiCardList.SetUIFight(this);
        uiBuffList.Init();
        uiMonsterHudList.Init(this);
        fightOpMan.Init(this);
        uiPlayerHpBar.Init(this);
        uiGfxLayer.Init();
        uiProgressPanel.Init(this);
        uiSettingsPanel.Init(this, uiProgressPanel);
        uiCardStatusPanel.InitHide();
        uiStatus.Init();
        uiFightConditionPanel.Hide();
        uiFightResultTip.Hide();
        uiResultPanel.Init(uiStatus);
        InitCloseUpScene();

        // The pause button opens or closes the settings panel through ToggleSettingsPanel.
        uiFightPanel.OnPauseButtonClick += ToggleSettingsPanel;

        // Showing the settings panel freezes fight time and hiding it restores it. Opening
        // settings therefore pauses the fight.
        uiSettingsPanel.OnShow += Pause;
        uiSettingsPanel.OnHide += Continue;

        // Removed again in Release, together with the button and settings-panel handlers above.
        Bean<UISceneMan>.Instance.OnBeforeSceneRelease += OnBeforeSceneRelease;
    }

    /// <summary>
    /// Does nothing before Init. It clears the op manager and card list, then removes every handler
    /// that Init added.
    /// </summary>
    public void Release()
    {
        if (!isInited)
            return;
        fightOpMan.Clear();
        uiCardList.Clear();
        // Cleared here, so a later Init call would build everything again.
        isInited = false;

        uiFightPanel.OnPauseButtonClick -= ToggleSettingsPanel;
        uiSettingsPanel.OnShow -= Pause;
        uiSettingsPanel.OnHide -= Continue;

        Bean<UISceneMan>.Instance.OnBeforeSceneRelease -= OnBeforeSceneRelease;
    }
    #endregion

    /// <summary>
    /// Init runs before the fight scene is told this object is awake, so SceneFight can reach the
    /// resolved fields.
    /// </summary>
    protected void Awake()
    {
        Init();

        Bean<SceneFight>.Instance.OnSceneAwake(this);
    }

    /// <summary>
    /// Removes the "Fight" time controller, so Pause and Continue no longer act on it after this
    /// object is destroyed.
    /// </summary>
    protected void OnDestroy()
    {
        Bean<TimeScaleMan>.Instance.RemoveController(FIGHT_TIMESCALE_CONTROLLER);
        Bean<SceneFight>.Instance.OnSceneDestroy();
        Release();
    }

    /// <summary>
    /// Hooked to the scene manager in Init. It releases the graphics layer before the scene goes
    /// away.
    /// </summary>
    protected void OnBeforeSceneRelease()
    {
        uiGfxLayer.Release();
    }

    /// <summary>
    /// Returns the target width of the root-fill-width component, not Screen.width.
    /// </summary>
    public float GetScreenWidth()
    {
        return uiRootFillWidth.targetWidth;
    }

    /// <summary>
    /// Ignored while a normal fight holds the DungeonWin lock, so the panel cannot open once the
    /// dungeon is won.
    /// </summary>
    private void ToggleSettingsPanel()
    {
        bool isWinMask = Bean<FightServer>.Instance.IsInNormalFight() && fightOpMan.IsLockedOn(FightOpMan.LockReason.DungeonWin);
        if (!isWinMask)
        {
            uiSettingsPanel.Toggle();
        }
    }

    /// <summary>
    /// Sets the "Fight" time controller's scale to 0. Continue sets it back to 1. Nothing here
    /// stacks these calls, so one Continue undoes any number of Pause calls.
    /// </summary>
    public void Pause()
    {
        Bean<TimeScaleMan>.Instance.GetController(FIGHT_TIMESCALE_CONTROLLER).TimeScale = 0f;
    }

    public void Continue()
    {
        Bean<TimeScaleMan>.Instance.GetController(FIGHT_TIMESCALE_CONTROLLER).TimeScale = 1f;
    }

    #region ani

    /// <summary>
    /// Locks the board for the Action reason, then lets a visitor queue the begin step, the
    /// effect's own steps and the end step. UnlockBoard is scheduled after all of them, so input
    /// comes back only once the queued animations reach it.
    /// </summary>
    public void PlayActionResult(ActionResult playerActionEffect)
    {
        //lock board
        fightOpMan.Lock(FightOpMan.LockReason.Action);

        // A new visitor is made for each action result, so no visitor state carries over between
        // actions.
        FightAniVisitor visitor = new FightAniVisitor(this);
        visitor.SchedulePlayBegin();
        playerActionEffect.Accept(visitor);
        visitor.SchedulePlayEnd();
        visitor.Schedule(UnlockBoard(), "UnlockBoard()");
    }

    /// <summary>
    /// Written as a coroutine only so it can sit in the animation queue. It does its work on the
    /// first step and then ends.
    /// </summary>
    private IEnumerator UnlockBoard()
    {
        //unlock board
        fightOpMan.Unlock(FightOpMan.LockReason.Action);
        // Releases only the Action lock. A DungeonWin lock set by LockOperationOnDungeonWin still
        // holds after this.
        fightOpMan.HideBoardMask();

        FightGuiAni.animating = false;
        yield break;
    }

    public void LockOperationOnDungeonWin()
    {
        fightOpMan.Lock(FightOpMan.LockReason.DungeonWin);
    }

    /// <summary>
    /// Also checked by ToggleSettingsPanel during normal fights.
    /// </summary>
    public bool IsOperationLockedOnDungeonWin()
    {
        return fightOpMan.IsLockedOn(FightOpMan.LockReason.DungeonWin);
    }

    public void StartDungeonAni()
    {
        FightGuiAni.StartDungeonAni(this);
    }

    public void HideLoadingMask()
    {
        Bean<SceneFight>.Instance.ReadyToShow();
    }

    /// <summary>
    /// The same call as HideLoadingMask, followed by a wait of 0.5 seconds, so a caller that yields
    /// on it waits for the mask to go.
    /// </summary>
    public IEnumerator HideLoadingMaskAni()
    {
        Bean<SceneFight>.Instance.ReadyToShow();
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Hands back the dungeon scene manager's enumerator directly, so the caller decides when it
    /// runs.
    /// </summary>
    public IEnumerator DungeonEnterCameraAni()
    {
        return dungeonSceneMan.StartDungeonAnim();
    }
    #endregion

    /// <summary>
    /// Changes only UIGradientLabel instances. Plain labels and cell types not listed in the switch
    /// keep their current gradient.
    /// </summary>
    public void SetFontForCellType(CellType type, UILabel label)
    {
        if (label is UIGradientLabel)
        {
            UIGradientLabel gradientLabel = label as UIGradientLabel;
            switch (type)
            {
                case CellType.CELL_TYPE_RED:
                    gradientLabel.Gradient = redGradient;
                    break;
                case CellType.CELL_TYPE_GREEN:
                    gradientLabel.Gradient = greenGradient;
                    break;
                case CellType.CELL_TYPE_BLUE:
                    gradientLabel.Gradient = blueGradient;
                    break;
                case CellType.CELL_TYPE_YELLOW:
                    gradientLabel.Gradient = yellowGradient;
                    break;
                case CellType.CELL_TYPE_PURPLE:
                    gradientLabel.Gradient = purpleGradient;
                    break;
                case CellType.CELL_TYPE_LIFE:
                    gradientLabel.Gradient = greenGradient;
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the task to the shared schedule. ScheduleNow below uses the schedule's PlayNow instead.
    /// </summary>
    public void Schedule(IEnumerator task, string info)
    {
        schedule.Schedule(task, info);
    }

    public void ScheduleNow(IEnumerator task, string info)
    {
        schedule.PlayNow(task, info);
    }

    /// <summary>
    /// Shows the replay message first, then hands the log and step value to the op manager
    /// unchanged.
    /// </summary>
    public void StartReplay(DataFightLog log, int setNextStep)
    {
        Bean<UiDialogMan>.Instance.View.ShowFloatMessage(Locale.L("fight.replay.start"));
        fightOpMan.StartReplay(log, setNextStep);
    }
    /// <summary>
    /// Registers the debug replay recorder as the server's listener before the fight starts, so the
    /// start action is recorded too.
    /// </summary>
    public void StartDungeon(DataDungeon dungeon, DataFightTeam team, bool restart, DataLocalFight.Type type)
    {
        Bean<FightServer>.Instance.InitDebugListener(Singleton<FightDebugReplayRecorder>.Instance);

        ActionResult effect = Bean<FightServer>.Instance.Start(dungeon, team, restart, type);

        // The save happens before any animation plays, so saved data matches the server's result
        // even if the screen closes while the animation is still playing.
        WriteIfAutoSave();
        PlayActionResult(effect);
    }

    /// <summary>
    /// Restoring does not save, because the data came from an existing save.
    /// </summary>
    public void RestoreDungeon(DataLocalFight save)
    {
        Bean<FightServer>.Instance.InitDebugListener(Singleton<FightDebugReplayRecorder>.Instance);

        ActionResult effect = Bean<FightServer>.Instance.StartByRestore(save);

        PlayActionResult(effect);
    }

    /// <summary>
    /// A rejected swap returns CellMoveFail_InvalidSwap without saving, locking or animating
    /// anything.
    /// </summary>
    public Result MoveCell(DataCellPos cellPos0, DataCellPos cellPos1)
    {
        if (!Bean<FightServer>.Instance.CanMoveCell(cellPos0, cellPos1))
        {
            return Result.CellMoveFail_InvalidSwap;
        }

        ActionResult result = Bean<FightServer>.Instance.MoveCell(cellPos0, cellPos1);

        WriteIfAutoSave();
        PlayActionResult(result);
        return Result.Success;
    }


    /// <summary>
    /// Returns the server's check result unchanged. Only Success applies the skill, saves and plays
    /// the animation. Every other result is passed back to the caller.
    /// </summary>
    public Result CastSkill(int index, DataCellPos dataCellPos)
    {
        Result result = Bean<FightServer>.Instance.CanCastSkill(index, dataCellPos);
        if (result == Result.Success)
        {
            ActionResult effect = Bean<FightServer>.Instance.CastSkill(index, dataCellPos);
            WriteIfAutoSave();
            PlayActionResult(effect);
        }
        return result;
    }

    /// <summary>
    /// The same check, apply, save and play pattern as MoveCell, but a rejection returns the
    /// general Failed result.
    /// </summary>
    public Result SelectMonster(int monsterIndex)
    {
        if (!Bean<FightServer>.Instance.CanSelectedMonster(monsterIndex))
        {
            return Result.Failed;
        }

        ActionResult result = Bean<FightServer>.Instance.SelectedMonster(monsterIndex);

        WriteIfAutoSave();
        PlayActionResult(result);
        return Result.Success;
    }

    /// <summary>
    /// Follows the same pattern. If CanRevive is false, it returns Failed and nothing changes.
    /// </summary>
    public Result Revive()
    {
        if (!Bean<FightServer>.Instance.CanRevive())
        {
            return Result.Failed;
        }

        ActionResult result = Bean<FightServer>.Instance.Revive();

        WriteIfAutoSave();
        PlayActionResult(result);
        return Result.Success;
    }

    /// <summary>
    /// Cards, card status trigger and monster HUDs hide at once. The caller waits only on the
    /// one-second panel hide animation.
    /// </summary>
    public IEnumerator HideBoardAndCards()
    {
        uiCardList.SetCardListVisible(false);
        uiCardStatusPanel.trigger.SetActiveEx(false);
        uiMonsterHudList.SetActiveEx(false);
        yield return uiFightPanel.HideFightPanelAnim(1f);
    }

    /// <summary>
    /// Reverses HideBoardAndCards: it waits for the panel animation first and only then shows the
    /// other elements again.
    /// </summary>
    public IEnumerator ReshowBoardAndCards()
    {
        yield return uiFightPanel.StartDungeonAnim(1f);
        uiCardStatusPanel.trigger.SetActiveEx(true);
        uiMonsterHudList.SetActiveEx(true);
        uiCardList.SetCardListVisible(true);
    }

    #region Tutorial

    /// <summary>
    /// Tutorial actions follow the same check, apply, save and play pattern as the regular actions.
    /// </summary>
    public Result TutorialExplodeBombs()
    {
        if (!Bean<FightServer>.Instance.CanTutorialExplodeBombs())
        {
            return Result.Failed;
        }

        ActionResult result = Bean<FightServer>.Instance.TutorialExplodeBombs();

        WriteIfAutoSave();
        PlayActionResult(result);
        return Result.Success;
    }

    public Result TutorialKillMonsters()
    {
        if (!Bean<FightServer>.Instance.CanTutorialKillMonsters())
        {
            return Result.Failed;
        }

        ActionResult result = Bean<FightServer>.Instance.TutorialKillMonsters();

        WriteIfAutoSave();
        PlayActionResult(result);
        return Result.Success;
    }

    /// <summary>
    /// Goes through every board cell and attaches the highlight to each cell whose type has all
    /// bits of cellType. If cellType is 0, every cell matches because 0 &amp; x is always 0.
    /// </summary>
    public Result TutorialShowSlimeGfxOfType(CellType cellType)
    {
        for (int i = 0; i < uiBoard.Rows; ++i)
            for (int j = 0; j < uiBoard.Cols; ++j)
            {
                DataCell data = uiBoard.GetCellData(i, j);
                if ((data.type & cellType) == cellType)
                {
                    GUICell cell = uiBoard.GetCell(i, j);
                    cell.AttachGfx(uiGfxLayer.uiFactory.poolSlimeHightlight, -1f);
                }
            }
        return Result.Success;
    }

    /// <summary>
    /// Uses the same bit test as TutorialShowSlimeGfxOfType, then detaches the highlight taken from
    /// the same pool.
    /// </summary>
    public Result TutorialRemoveSlimeGfxOfType(CellType cellType)
    {
        for (int i = 0; i < uiBoard.Rows; ++i)
            for (int j = 0; j < uiBoard.Cols; ++j)
            {
                DataCell data = uiBoard.GetCellData(i, j);
                if ((data.type & cellType) == cellType)
                {
                    GUICell cell = uiBoard.GetCell(i, j);
                    cell.DetachGfx(uiGfxLayer.uiFactory.poolSlimeHightlight);
                }
            }
        return Result.Success;
    }
    #endregion

    #region Card Closeup Animation

    /// <summary>
    /// Leaves the same state that HideCloseUpScene ends in: both cameras on and the close-up scene
    /// inactive.
    /// </summary>
    public void InitCloseUpScene()
    {
        ui2DCamera.enabled = true;
        ui3DCamera.enabled = true;

        cardCloseupScene.gameObject.SetActive(false);
    }

    /// <summary>
    /// The fade completes before the cameras turn off, so the screen is already covered when the
    /// normal UI disappears.
    /// </summary>
    public IEnumerator ShowCloseUpScene()
    {
        yield return SceneFade.Instance.FadeIn();

        ui2DCamera.enabled = false;
        ui3DCamera.enabled = false;

        cardCloseupScene.gameObject.SetActive(true);

        // Tweens the black picture's alpha over 0.3 seconds. The wait below has the same length,
        // so the tween finishes before the coroutine ends.
        TweenAlpha.Begin(uiCardCloseUpScene.blackPic, 0.3f, 1f, 0f);

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Runs ShowCloseUpScene's steps in reverse order: tween, wait, deactivate, re-enable cameras,
    /// fade out.
    /// </summary>
    public IEnumerator HideCloseUpScene()
    {
        TweenAlpha.Begin(uiCardCloseUpScene.blackPic, 0.3f, 0f, 1f);
        yield return new WaitForSeconds(0.3f);

        cardCloseupScene.gameObject.SetActive(false);

        ui2DCamera.enabled = true;
        ui3DCamera.enabled = true;

        yield return SceneFade.Instance.FadeOut();
    }
    #endregion

    /// <summary>
    /// Writes user data regardless of AutoSave, unlike WriteIfAutoSave.
    /// </summary>
    public void Save()
    {
        Bean<UserMan>.Instance.WriteData();
    }

    /// <summary>
    /// Called by every action method after a successful server call and before the animation plays.
    /// </summary>
    private void WriteIfAutoSave()
    {
        if (AutoSave)
        {
            Bean<UserMan>.Instance.WriteData();
        }
    }
}
