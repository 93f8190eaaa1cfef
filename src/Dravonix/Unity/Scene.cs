/*
 * Scene controllers for the fight, fight-result, main-menu, mini-UI and start-film scenes, each
 * reached as a singleton through Bean<T>.Instance. A controller holds a reference to its scene's
 * GUI component from OnSceneAwake or SetUi until DestroyScene, and IsSceneAwaken reports whether
 * that reference is set. Every major scene here calls SceneMiniUI.OnMainSceneReadyToShow when it
 * is ready, which starts the fade-out and throws if the mini-UI scene is not awake, so the mini-UI
 * scene must be awake before any of them. Most other methods forward to parts of the GUI; the
 * dialog helpers turn GUI completion callbacks into WaitResult objects that callers can wait on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    /// <summary>
    /// Controller for the fight scene. It sends end-of-dungeon actions to the GameFight state,
    /// relays animation checkpoints to subscribers and plays face-to-face sequences from a bundle
    /// loaded on demand.
    /// </summary>
    public class SceneFight : Bean<SceneFight>, IUIScene
    {
        /// <summary>
        /// Set by OnSceneAwake and cleared by DestroyScene; whether it is null is what IsVisible
        /// and IsSceneAwaken report.
        /// </summary>
        [LeakCheck]
        private GUIFight ui;
        /// <summary>
        /// Cached in OnInit; the dungeon action methods dereference it, so OnInit must have run
        /// before they are called.
        /// </summary>
        private GameMan game;

        public override void OnInit()
        {
            this.game = Bean<GameMan>.Instance;
        }

        /// <summary>
        /// Same test as IsSceneAwaken: visible exactly while a GUI is registered.
        /// </summary>
        public bool IsVisible()
        {
            return this.ui != null;
        }

        public GUIFight GetGui()
        {
            return this.ui;
        }

        public bool IsSceneAwaken()
        {
            return this.ui != null;
        }

        public string GetSceneFile()
        {
            return ScenePath.GetExternalSceneFileById(SceneId.SCENE_FIGHT);
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_MAJOR;
        }

        /// <summary>
        /// Each of the four dungeon actions looks up the GameFight state and does nothing when
        /// GetState yields null.
        /// </summary>
        public void DropAndLeaveDungeon()
        {
            GameFight gs = this.game.GetState<GameFight>();
            if (gs != null)
            {
                gs.DropAndExitToMainMenu();
            }
        }

        public void RestartDungeon()
        {
            GameFight gs = this.game.GetState<GameFight>();
            if (gs != null)
            {
                gs.RestartDungeon();
            }
        }

        public void WinDungeon()
        {
            GameFight gs = this.game.GetState<GameFight>();
            if (gs != null)
            {
                gs.Win();
            }
        }

        public void LoseDungeon()
        {
            GameFight gs = this.game.GetState<GameFight>();
            if (gs != null)
            {
                gs.Lose();
            }
        }

        public void OnSceneAwake(GUIFight ui)
        {
            this.ui = ui;
        }

        /// <summary>
        /// Starts the mini-UI fade-out, which throws if the mini-UI scene is not awake.
        /// </summary>
        public void ReadyToShow()
        {
            Bean<SceneMiniUI>.Instance.OnMainSceneReadyToShow();
        }

        public void OnSceneDestroy()
        {
            this.DestroyScene();
        }

        /// <summary>
        /// Stops music, drops every checkpoint listener, destroys the GUI object and then nulls the
        /// field so IsSceneAwaken turns false. The null check lets a second call pass without
        /// touching a missing GUI.
        /// </summary>
        public void DestroyScene()
        {
            MusicPlayer.Instance.StopMusic();
            this.listeners.Clear();

            if (this.ui != null)
            {
                GameObject.Destroy(this.ui.gameObject);
            }
            this.ui = null;
        }

        /// <summary>
        /// Subscribers to animation checkpoints. Cleared in DestroyScene, so listeners must
        /// subscribe again after the scene is rebuilt.
        /// </summary>
        private readonly List<Action<string, GameObject>> listeners = new List<Action<string, GameObject>>();

        /// <summary>
        /// Null is ignored. Duplicates are kept, so a delegate added twice is invoked twice per
        /// checkpoint.
        /// </summary>
        public void AddAnimationCheckpointListener(Action<string, GameObject> listener)
        {
            if (listener == null)
            {
                return;
            }
            
            this.listeners.Add(listener);
        }

        /// <summary>
        /// List.Remove drops only the first matching entry, so a delegate added twice must be
        /// removed twice.
        /// </summary>
        public void RemoveAnimationCheckpointListener(Action<string, GameObject> listener)
        {
            if (listener == null)
            {
                return;
            }

            this.listeners.Remove(listener);
        }

        /// <summary>
        /// Iterates over a ToArray snapshot, so a listener may add or remove listeners while being
        /// invoked without breaking the loop. An exception thrown by one listener stops the ones
        /// after it.
        /// </summary>
        public void NotifyAnimationCheckpoint(string name, GameObject parameter)
        {
            foreach (var listener in this.listeners.ToArray())
            {
                listener.Invoke(name, parameter);
            }
        }

        /// <summary>
        /// These three forward to the GUI without a null check and need OnSceneAwake to have run
        /// first.
        /// </summary>
        public void InitDungeon(DataDungeon dungeon, DataFightTeam team, bool restart, DataLocalFight.Type type)
        {
            ui.StartDungeon(dungeon, team, restart, type);
        }
        public void SetReplayMode(DataFightLog log, int setNextStep)
        {
            ui.StartReplay(log, setNextStep);
        }
        public void RestoreDungeon(DataLocalFight save)
        {
            ui.RestoreDungeon(save);
        }

        /// <summary>
        /// Coroutine: it loads and clones the face-to-face prefab, fills it with the players and
        /// optional stage items, shows it, and optionally hides the board around playback. When the
        /// clone has no GUIFightFaceToFace component, the coroutine ends at once.
        /// </summary>
        public IEnumerator LoadFaceToFaceAndPlay(string fileName, List<DataFightCard> cardList, bool doHideBoard, bool doReshowBoard, params string[] loadList)
        {
            GameObject ui_f2fPrefab = LoadFaceToFaceUIPrefab(fileName);
            GUIFightFaceToFace gui_f2f = ui_f2fPrefab.GetComponentEx<GUIFightFaceToFace>(ErrorBehaviour.LogError);
            if (gui_f2f == null)
            {
                yield break;
            }
            else
            {
                gui_f2f.SetUI(this.ui);
                gui_f2f.LoadPlayers(cardList);
                gui_f2f.ShowPlayers();
                // Stage items load only when at least one name was passed.
                if (loadList.Length > 0)
                {
                    gui_f2f.LoadStageItems(loadList);
                }
                // Activated only after players and stage items are loaded, so it appears already
                // filled in.
                ui_f2fPrefab.SetActiveEx(true);
                // The two flags are independent: passing doHideBoard true and doReshowBoard false
                // leaves the board hidden after this coroutine ends.
                if (doHideBoard)
                {
                    yield return ui.HideBoardAndCards();
                }
                yield return gui_f2f.Play();
                if (doReshowBoard)
                {
                    yield return ui.ReshowBoardAndCards();
                }
            }
            // Cleanup after playback: players first, then the clone, then the FightMovie bundle
            // resources.
            gui_f2f.DestroyPlayers();
            GameObject.Destroy(ui_f2fPrefab);
            UnloadFaceToFaceUIPrefabs();
        }

        /// <summary>
        /// Marks whatever is held for the FightMovie reason for deallocation, then marks the named
        /// bundle and its dependencies for that same reason. A single LoadAndUnload applies both,
        /// so the previous movie's resources are swapped for the new ones in one pass. The clone's
        /// local transform is then reset to zero position, identity rotation and unit scale.
        /// </summary>
        private GameObject LoadFaceToFaceUIPrefab(string fileName)//pair with next function
        {
            Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.FightMovie);
            string path = BundlePath.GetByName(fileName);
            Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(path, ResourceMan.Reason.FightMovie);
            Bean<ResourceMan>.Instance.LoadAndUnload();//use load and unload
            GameObject go = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(path);
            // The lines after this dereference go, so a failed clone ends in an exception here.
            Global.Assert(go != null);
            Transform tran = go.transform;
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
            return go;
        }
        /// <summary>
        /// Counterpart of LoadFaceToFaceUIPrefab: marks every FightMovie resource for deallocation
        /// and applies the change.
        /// </summary>
        private void UnloadFaceToFaceUIPrefabs()
        {
            Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.FightMovie);
            Bean<ResourceMan>.Instance.LoadAndUnload();
        }
    }

    /// <summary>
    /// Controller for the fight-result scene. The result GUI registers itself through SetUi and
    /// unregisters through ClearUi.
    /// </summary>
    public class SceneFightResult : Bean<SceneFightResult>, IUIScene
    {
        /// <summary>
        /// Public field, set by SetUi and cleared only by ClearUi.
        /// </summary>
        [LeakCheck]
        public GUIFightResult uiFightResult;

        public string GetSceneFile()
        {
            return ScenePath.GetExternalSceneFileById(SceneId.SCENE_FIGHT_RESULT);
        }

        /// <summary>
        /// Stores the GUI, starts the fade-out and then hides the result panel, so it stays hidden
        /// until ShowFightResult. If the fade call throws because the mini UI is missing, the field
        /// is already set but Hide does not run.
        /// </summary>
        public void SetUi(GUIFightResult gui)
        {
            this.uiFightResult = gui;
            Bean<SceneMiniUI>.Instance.OnMainSceneReadyToShow();
            this.uiFightResult.Hide();
        }

        /// <summary>
        /// Clears the field only when the caller's GUI is the one stored. An older GUI being torn
        /// down after a newer one registered therefore leaves the newer reference in place.
        /// </summary>
        public void ClearUi(GUIFightResult gui)
        {
            if (this.uiFightResult == gui)
            {
                this.uiFightResult = null;
            }
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_MAJOR;
        }

        public bool IsSceneAwaken()
        {
            return this.uiFightResult != null;
        }

        /// <summary>
        /// Destroys the GUI object but leaves the field as it is; the reference is cleared only by
        /// ClearUi.
        /// </summary>
        public void DestroyScene()
        {
            if (this.uiFightResult != null)
            {
                GameObject.Destroy(this.uiFightResult.gameObject);
            }
        }

        /// <summary>
        /// Returns the GUI's enumerator. Returns null when no result GUI is registered, so callers
        /// must check before iterating or starting it.
        /// </summary>
        public IEnumerator ShowFightResult(DataDungeon dungeon, DataFriend friend, DataFightResult result, int extraMoney, LevelUpTracker lvlUp, CardPackTracker cardChange, DungeonStarsTracker changedStatus, DungeonStatus dungeonStatus, DataRankingItem rank, DataRankingItem nextRank)
        {
            if(uiFightResult != null)
            {
                return uiFightResult.ShowFightResult(dungeon, friend, result, extraMoney, lvlUp, cardChange, changedStatus, dungeonStatus, rank, nextRank);
            }
            return null;
        }
    }

    /// <summary>
    /// Controller for the main menu. It registers for dungeon-state and escape events while awake
    /// and wraps the menu's dialogs, navigator, tips and tutorial checkpoints.
    /// </summary>
    public class SceneMainMenu : Bean<SceneMainMenu>, IUIEscapeReceivor, IUIScene
    {
        [LeakCheck]
        private GUIMainMenu ui;

        /// <summary>
        /// True between RegisterEvents and UnRegisterEvents. It makes unsubscribing happen once,
        /// and not at all if DestroyScene runs before OnSceneAwake.
        /// </summary>
        private bool eventRegisted = false;

        public bool IsSceneAwaken()
        {
            return this.ui != null;
        }

        public string GetSceneFile()
        {
            return ScenePath.GetExternalSceneFileById(SceneId.SCENE_MAIN_MENU);
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_MAJOR;
        }

        public GUIMainMenu GetGui()
        {
            return ui;
        }

        /// <summary>
        /// Order matters: the field is set first because the later steps and the registered
        /// handlers use it. The non-background parts are hidden before the fade starts. Music,
        /// toolbar and event registration follow.
        /// </summary>
        public void OnSceneAwake(GUIMainMenu ui)
        {
            this.ui = ui;
            this.ui.HideAllNoneBg();

            Bean<SceneMiniUI>.Instance.OnMainSceneReadyToShow();

            MusicPlayer.Instance.PlayMusic(Config.music.main_menu, true);

            Bean<SDKMan>.Instance.ShowToolbar();

            this.RegisterEvents();
        }

        public void OnDestroyScene()
        {
            this.DestroyScene();
        }

        /// <summary>
        /// Undoes OnSceneAwake: music, toolbar, then events. Events are unregistered before ui is
        /// nulled, so OnDungeonStateChanged cannot run against a null GUI afterwards.
        /// </summary>
        public void DestroyScene()
        {
            MusicPlayer.Instance.StopMusic();
            Bean<SDKMan>.Instance.HideToolbar();
            this.UnRegisterEvents();

            if (this.ui != null)
            {
                GameObject.Destroy(this.ui.gameObject);
            }
            this.ui = null;
        }

        /// <summary>
        /// Subscribes to dungeon state changes and pushes this onto the escape stack so OnEscape is
        /// called.
        /// </summary>
        private void RegisterEvents()
        {
            this.eventRegisted = true;
            Bean<DungeonMan>.Instance.OnDungeonStateChanged += this.OnDungeonStateChanged;

            Singleton<UIEscapeMan>.Instance.Push(this);
        }

        private void UnRegisterEvents()
        {
            if (this.eventRegisted)
            {
                Bean<DungeonMan>.Instance.OnDungeonStateChanged -= this.OnDungeonStateChanged;

                Singleton<UIEscapeMan>.Instance.Remove(this);

                this.eventRegisted = false;
            }
        }

        //return whether handled
        public bool OnEscape()
        {
            // Reports false when there is no GUI or content; otherwise it reports whatever the
            // content navigator's back step reports.
            if (this.ui != null && this.ui.uiContent != null)
            {
                return this.ui.uiContent.UINavigatorBack();
            }
            return false;
        }

        /// <summary>
        /// Dereferences ui without a check. This relies on the handler being subscribed only
        /// between OnSceneAwake and DestroyScene.
        /// </summary>
        private void OnDungeonStateChanged()
        {
            this.ui.uiContent.UpdateMap();
        }

        /// <summary>
        /// The three overloads end at once when no GUI is registered; otherwise they run until the
        /// GUI's item-got animation finishes.
        /// </summary>
        public IEnumerator ShowItemGotAndFly(DataCard card, string title, bool autoHide = false)
        {
            if (this.ui == null)
            {
                yield break;
            }
            yield return this.ui.uiItemShowFly.ShowItemGot(card, title, autoHide);
        }

        public IEnumerator ShowItemGotAndFly(DataItem item, string title, bool autoHide = false)
        {
            if (this.ui == null)
            {
                yield break;
            }
            yield return this.ui.uiItemShowFly.ShowItemGot(item, title, autoHide);
        }

        public IEnumerator ShowItemGotAndFly(SystemIconType iconType, AwardTracker.AwardTargetType targetType, string name, string title, int num, bool autoHide = false)
        {
            if (this.ui == null)
            {
                yield break;
            }
            yield return this.ui.uiItemShowFly.ShowItemGot(iconType, targetType, name, title, num, autoHide);
        }

        /// <summary>
        /// Tutorial checkpoint subscribers. Null is ignored, duplicates are invoked once per entry,
        /// and Remove drops one entry.
        /// </summary>
        private readonly List<Action<TutorialPoint>> listeners = new List<Action<TutorialPoint>>();

        /// <summary>
        /// Wraps the icon-and-info dialog so the caller receives the chosen action index. A null
        /// dialog result is reported as 0: actionIndex 2 yields 2, and a null result also yields 0.
        /// </summary>
        public WaitResult<int> ShowCardInfoDialog(DataCard card, string[] menus, bool[] enables)
        {
            WaitResult<int> r = new WaitResult<int>();
            this.ui.uiDialogs.ShowDialogIconAndInfo(card.Name, card
                , Locale.L("mainmenu.cardgallery.corner", card.Conf.card_number), menus, enables).OnFinish(
                    delegate (GUIMainDialogIconAndInfo.Result re)
                    {
                        r.SetFinish(re == null ? 0 : re.actionIndex);
                    });
            return r;
        }
        /// <summary>
        /// Same as the overload above, without the per-menu enable flags.
        /// </summary>
        public WaitResult<int> ShowCardInfoDialog(DataCard card, params string[] menus)
        {
            WaitResult<int> r = new WaitResult<int>();
            this.ui.uiDialogs.ShowDialogIconAndInfo(card.Name, card
                , Locale.L("mainmenu.cardgallery.corner", card.Conf.card_number), menus).OnFinish(
                    delegate (GUIMainDialogIconAndInfo.Result re)
                    {
                        r.SetFinish(re == null ? 0 : re.actionIndex);
                    });
            return r;
        }
        /// <summary>
        /// Same index mapping for an arbitrary icon, title and info text.
        /// </summary>
        public WaitResult<int> ShowIconInfoDialog(IDisplayIcon icon, string title, string info, params string[] menus)
        {
            WaitResult<int> r = new WaitResult<int>();
            this.ui.uiDialogs.ShowDialogIconAndInfo(title, icon, info, menus).OnFinish(
                    delegate (GUIMainDialogIconAndInfo.Result re)
                    {
                        r.SetFinish(re == null ? 0 : re.actionIndex);
                    });
            return r;
        }
        /// <summary>
        /// These two go through UiDialogMan rather than the main-menu GUI, so they do not need this
        /// scene's ui to be set.
        /// </summary>
        public WaitResult<bool> ShowPrompt(string message, string yes=null, string no=null)
        {
            return Bean<UiDialogMan>.Instance.ShowDialogYesNo(message,yes,no);
        }
        public WaitResult ShowAlert(string message)
        {
            return Bean<UiDialogMan>.Instance.ShowMessage(message);
        }
        /// <summary>
        /// Opens the input dialog with empty starting text and finishes with the text the dialog
        /// returns.
        /// </summary>
        public WaitResult<string> ShowInput(string message, string placeholder, bool allowEmpty = false)
        {
            WaitResult<string> result = new WaitResult<string>();
            this.ui.uiDialogs.ShowDialogInput(message, string.Empty, placeholder, allowEmpty).OnFinish(r => result.SetFinish(r.input));
            return result;
        }
        /// <summary>
        /// This and the link, use-prompt and buy-money wrappers below finish with true for any
        /// non-null dialog result and false for null.
        /// </summary>
        public WaitResult<bool> ShowItemDialog(DataItem item)
        {
            WaitResult<bool> r = new WaitResult<bool>();
            this.ui.uiDialogs.ShowDialogItem(item).OnFinish(
                delegate (GUIMainDialogItem.Result re)
                {
                    r.SetFinish(re != null);
                });
            return r;
        }

        public WaitResult<bool> ShowItemUsePromptDialog(GUIMainDialogItemUsePrompt.PromptItemType pType,List<DataItem> items)
        {
            WaitResult<bool> r = new WaitResult<bool>();
            this.ui.uiDialogs.ShowDialogItemUsePrompt(pType,items).OnFinish(
                delegate (GUIMainDialogItemUsePrompt.Result re)
                {
                    r.SetFinish(re != null);
                }
                );
            return r;
        }

        public WaitResult<bool> ShowCardStoneLinkDialog(int cardStoneId)
        {
            WaitResult<bool> r = new WaitResult<bool>();
            this.ui.uiDialogs.showDialogCardStoneLink(cardStoneId).OnFinish(
                delegate (GUIMainDialogCardLink.Result re)
                {
                    r.SetFinish(re != null);
                }
                );
            return r;
        }

        public WaitResult<bool> ShowCardStoneLinkDialog(int cardId, int stoneNow, int stoneNeed)
        {
            WaitResult<bool> r = new WaitResult<bool>();
            this.ui.uiDialogs.showDialogCardStoneLink(cardId, stoneNow, stoneNeed).OnFinish(
                delegate (GUIMainDialogCardLink.Result re)
                {
                    r.SetFinish(re != null);
                }
                );
            return r;
        }

        public WaitResult<bool> ShowEquipStoneLinkDialog(int itemId, int stoneNow, int stoneNeed)
        {
            WaitResult<bool> r = new WaitResult<bool>();
            this.ui.uiDialogs.showDialogEquipStoneLink(itemId, stoneNow, stoneNeed).OnFinish(
                delegate (GUIMainDialogCardLink.Result re)
                {
                    r.SetFinish(re != null);
                }
                );
            return r;
        }

        /// <summary>
        /// The four result dialogs finish their WaitResult whenever the dialog finishes, whatever
        /// its result.
        /// </summary>
        public WaitResult ShowResultDialog(string title, DataCard card)
        {
            WaitResult r = new WaitResult();
            this.ui.uiDialogs.ShowDialogResult(title, card).OnFinish(
                delegate (GUIMainDialogResult.Result re)
                {
                    r.SetFinish();
                });
            return r;
        }
        public WaitResult ShowResultDialog(string title, DataItem item)
        {
            WaitResult r = new WaitResult();
            this.ui.uiDialogs.ShowDialogResult(title, item).OnFinish(
                delegate (GUIMainDialogResult.Result re)
                {
                    r.SetFinish();
                });
            return r;
        }
        public WaitResult ShowResultDialog(string title, GUIMainDialogResult.ResultItem[] items)
        {
            WaitResult r = new WaitResult();
            this.ui.uiDialogs.ShowDialogResult(title, items).OnFinish(
                delegate (GUIMainDialogResult.Result re)
                {
                    r.SetFinish();
                });
            return r;
        }
        public WaitResult ShowResultDialog(string title, string info, bool positive)
        {
            WaitResult r = new WaitResult();
            this.ui.uiDialogs.ShowDialogResult(title, info, positive).OnFinish(
                delegate (GUIMainDialogResult.Result re)
                {
                    r.SetFinish();
                });
            return r;
        }
        /// <summary>
        /// These wrappers return the GUI's own WaitResult unchanged.
        /// </summary>
        public WaitResult ShowDialogAnnounce()
        {
            return this.ui.uiDialogs.ShowDialogAnnounce();
        }
        public WaitResult ShowDialogSign()
        {
            return this.ui.uiDialogs.ShowDialogSign();
        }
        public WaitResult ShowDialogWipeOutResult(DataDungeon dataDungeon)
        {
            return this.ui.uiDialogs.ShowDialogWipeOutResult(dataDungeon);
        }
        public WaitResult ShowDialogEquipForge(int itemId)
        {
            return this.ui.uiDialogs.ShowDialogEquipForge(itemId);
        }
        public WaitResult ShowDialogEquipDetail(int itemId)
        {
            return this.ui.uiDialogs.ShowDialogEquipDetail(itemId);
        }
        public WaitResult ShowDialogEquipFormula(int itemId, long relatedCardSerial, int equipIndex, bool hasEquiped)
        {
            return this.ui.uiDialogs.ShowDialogEquipFormula(itemId, relatedCardSerial, equipIndex, hasEquiped);
        }
        public WaitResult ShowDialogEquipStoneSale(int itemId)
        {
            return this.ui.uiDialogs.ShowDialogEquipStoneSale(itemId);
        }
        public WaitResult ShowDialogSoulStoneSale(int stoneId)
        {
            return this.ui.uiDialogs.ShowDialogSoulStoneSale(stoneId);
        }
        public WaitResult ShowDialogStoneSaleConfirm(int itemId)
        {
            return this.ui.uiDialogs.ShowDialogStoneSaleConfirm(itemId);
        }
        public WaitResult ShowDialogEquipSale(int itemId)
        {
            return this.ui.uiDialogs.ShowDialogEquipSale(itemId);
        }
        public WaitResult ShowDialogDungeonDetail(MapDungeon dungeon)
        {
            return this.ui.uiDialogs.ShowDialogDungeonDetail(dungeon);
        }
        public WaitResult ShowDialogChapter(int regionId)
        {
            return this.ui.uiDialogs.ShowDialogChapter(regionId);
        }
        public WaitResult ShowDialogVip(bool fromShop)
        {
            return this.ui.uiDialogs.ShowDialogVip(fromShop);
        }
        public WaitResult ShowDialogLevelUp(LevelUpTracker lvTracker)
        {
            return this.ui.uiDialogs.ShowDialogLevelUp(lvTracker);
        }
        public WaitResult<bool> ShowDialogBuyMoney()
        {
            WaitResult<bool> r = new WaitResult<bool>();
            this.ui.uiDialogs.ShowDialogBuyMoney().OnFinish(
                delegate (GUIMainDialogBuyMoney.Result re)
                {
                    r.SetFinish(re != null);
                });
            return r;
        }

        /// <summary>
        /// Dereferences ui without a check.
        /// </summary>
        public void ShowSystemButtons()
        {
            this.ui.uiNavigator.Show(true, false);
            this.ui.uiStatus.Show(true, false);
        }

        /// <summary>
        /// Acts only while the game's state is GameMainMenu. With an entry cost above zero, for
        /// example 20, the yes/no dialog shows the cost and the dungeon starts only on yes. With a
        /// cost of zero or less, it starts at once.
        /// </summary>
        public void BeginDungeon(MapDungeon dungeon, long partnerid = 0, DataRoleTeam team = null)
        {
            var game = Bean<GameMan>.Instance;
            var mainMenu = game.GetState<GameMainMenu>();
            if (mainMenu != null)
            {
                int costcash = Bean<DungeonMan>.Instance.GetDungeonEnterCostCash(dungeon.dungeonid);
                if (costcash > 0)
                {
                    Bean<UiDialogMan>.Instance.ShowDialogYesNo(Locale.L("mainmenu.shop.dungeon.daily.count", costcash)).OnFinish(ok =>
                    {
                        if (ok)
                        {
                            mainMenu.StartDungeon(dungeon, partnerid, team);
                        }
                    });
                }
                else
                {
                    mainMenu.StartDungeon(dungeon, partnerid, team);

                }
            }
        }

        /// <summary>
        /// When RankMan reports stale data, the ranking screen opens in the callback after the
        /// request; otherwise it opens immediately. Either way it goes through the same singleton's
        /// NavigatorAdvance.
        /// </summary>
        public void TryRequireTopListAndShow()
        {
            if (Bean<RankMan>.Instance.NeedRefreshTopList)
            {
                Bean<RankMan>.Instance.CommitRequireTopListData(()=>
                {
                    Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIRanking.Cmd(), null);
                });
            }
            else
            {
                Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIRanking.Cmd(), null);
            }
        }
        /// <summary>
        /// Same pattern for the market screen: refresh through ActivityMan first when it asks for
        /// it, then navigate.
        /// </summary>
        public void TryRequireMarketListAndShow()
        {
            ActivityMan activityMan = Bean<ActivityMan>.Instance;
            if (activityMan.NeedRefreshMarketList)
            {
                activityMan.CommitRequireMarketListData(true,()=>
                {
                    Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIMarket.Cmd(), null);
                });
            }else
            {
                Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUIMarket.Cmd(), null);
            }
        }

        public void AddAnimationCheckpointListener(Action<TutorialPoint> listener)
        {
            if (listener == null)
            {
                return;
            }

            this.listeners.Add(listener);
        }

        public void RemoveAnimationCheckpointListener(Action<TutorialPoint> listener)
        {
            if (listener == null)
            {
                return;
            }

            this.listeners.Remove(listener);
        }

        /// <summary>
        /// Listeners run first, over a snapshot. Only for ClickAny is the tutorial then told that
        /// its click-any step is done.
        /// </summary>
        public void NotifyAnimationCheckpoint(TutorialPoint name)
        {
            foreach (var listener in this.listeners.ToArray())
            {
                listener.Invoke(name);
            }

            if (name == TutorialPoint.ClickAny)
            {
                Bean<SceneTutorial>.Instance.SetClickAnyFinished();
            }
        }
        #region Flow Reset

        /// <summary>
        /// Each reset asks the content navigator to reset to a section and highlights the matching
        /// navigator button only when the reset reports true.
        /// </summary>
        public void TryNavigatorResetCardBag()
        {
            if (this.ui.uiContent.NavigatorResetCardBag())
            {
                this.ui.uiNavigator.ActiveBtnCardBag();
            }
        }
        public void TryNavigatorResetItemBag()
        {
            if (this.ui.uiContent.NavigatorResetItemBag())
            {
                this.ui.uiNavigator.ActiveBtnItemBag();
            }
        }
        public void TryNavigatorResetSocial()
        {
            if (this.ui.uiContent.NavigatorResetSocial())
            {
                this.ui.uiNavigator.ActiveBtnSocial();
            }
        }

        /// <summary>
        /// The WaitResult is handed to the content navigator to finish. On a successful reset all
        /// navigator buttons are cleared, because no bottom tab corresponds to the global map.
        /// </summary>
        public WaitResult TryNavigatorResetGlobalMap(object cmd = null)
        {
            WaitResult r = new WaitResult();
            if (this.ui.uiContent.NavigatorResetGlobalMap(cmd, r))
            {
                this.ui.uiNavigator.InactiveAllBtns();
            }
            return r;
        }

        public void TryNavigatorResetShop()
        {
            if (this.ui.uiContent.NavigatorResetShop())
            {
                this.ui.uiNavigator.ActiveBtnShop();
            }
        }

        /// <summary>
        /// A null cmd falls back to the current region's command. Both the region and activity maps
        /// highlight the global-map button.
        /// </summary>
        public void TryNavigatorResetRegionMap(object cmd = null)
        {
            if (this.ui.uiContent.NavigatorResetAndShow(cmd ?? UIMapCommand.GetCurrentRegionCmd()))
            {
                this.ui.uiNavigator.ActiveBtnGlobalMap();
            }
        }

        public void TryNavigatorResetActivityMap(object cmd)
        {
            if (this.ui.uiContent.NavigatorResetAndShow(cmd))
            {
                this.ui.uiNavigator.ActiveBtnGlobalMap();
            }
        }

        /// <summary>
        /// The content navigator receives the WaitResult and is the one that finishes it.
        /// </summary>
        public WaitResult NavigatorAdvance(object cmd, Action<object> onFinish = null)
        {
            WaitResult r = new WaitResult();
            this.ui.uiContent.NavigateAdvance(cmd, onFinish, r);
            return r;
        }

        public void NavigatorAdvanceCardView(DataCard card, Dictionary<int, int> cardIdLevelList = null, string title = null,params MenuItem[] menus)
        {
            this.ui.uiContent.NavigatorAdvanceCardView(card, cardIdLevelList, title,menus);
        }

        /// <summary>
        /// Passes a dictionary of cards instead of levels; overload resolution picks the matching
        /// NavigatorAdvanceCardView.
        /// </summary>
        public void NavigatorAdvanceCardViewForRankingTeam(DataCard card, Dictionary<int, DataCard> smallDataCardList = null, string title = null, params MenuItem[] menus)
        {
            this.ui.uiContent.NavigatorAdvanceCardView(card, smallDataCardList, title, menus);
        }

        public void NavigatorAdvanceCardViewAndCultivate(DataCard card,List<long> cardSerialList,string title= null)
        {
            this.ui.uiContent.NavigatorAdvanceCardViewAndCultivate(card, cardSerialList, title);
        }

        public void NavigatorAdvanceDebugSelectFightPartner(MapDungeon dungeon)
        {
            this.ui.uiContent.NavigatorAdvanceSelectDebugFightPartner(dungeon);
        }

        public void NavigatorAdvanceSelectFightPartner(MapDungeon dungeon)
        {
            this.ui.uiContent.NavigatorAdvanceSelectFightPartner(dungeon);
        }

        public void NavigatorAdvanceBattleTeam(MapDungeon dungeon)
        {
            this.ui.uiContent.NavigatorAdvanceBattleTeam(dungeon);
        }

        public void NavigatorReturn(object result = null)
        {
            this.ui.uiContent.NavigatorReturn(result);
        }

        /// <summary>
        /// Starts the fade-and-return coroutine and returns without waiting for it.
        /// </summary>
        public void NavigatorReturnWithFade(object result = null)
        {
            Co.Start(this.ui.uiContent.NavigatorReturnWithFade(result));
        }

        #endregion Flow Reset

        /// <summary>
        /// This and most helpers below do nothing when no GUI is registered; ShowAutoHideText is
        /// the exception and dereferences ui directly.
        /// </summary>
        public void HideDialog(object result = null)
        {
            if (this.ui != null)
            {
                this.ui.uiDialogs.HideDialog(result);
            }
        }




        public void ShowTopAndBottom()
        {
            if (this.ui != null)
            {
                this.ui.ShowTopAndBottom();
            }
        }

        public void HideTopAndBottom()
        {
            if (this.ui != null)
            {
                this.ui.HideTopAndBottom();
            }
        }

        public void ShowTop()
        {
            if (this.ui != null)
            {
                this.ui.ShowTop();
            }
        }

        public void HideTop()
        {
            if (this.ui != null)
            {
                this.ui.HideTop();
            }
        }

        public void ShowIconFly(string icon, int num, Vector3 startPos, bool toBagAtOnce = true)
        {
            if (this.ui != null)
            {
                this.ui.uiIconFly.ShowIconFly(icon, num, startPos, toBagAtOnce);
            }
        }

        /// <summary>
        /// The default time of -1 is passed through unchanged to the tip view.
        /// </summary>
        public void ShowToast(string toast, float time = -1)
        {
            if (this.ui != null)
            {
                this.ui.uiTip.ShowToast(toast, time);
            }
        }

        public void ShowAutoHideText(IEnumerable<string> toast, float time = 3)
        {
            this.ui.uiTip.ShowAutoHideText(toast, time);
        }

        public void HideToast()
        {
            if (this.ui != null)
            {
                this.ui.uiTip.HideToast();
            }
        }

        public void ShowLinesTip(string title, IEnumerable<KeyValuePair<string, string>> content)
        {
            if (this.ui != null)
            {
                this.ui.uiTip.ShowLinesTip(title, content);
            }
        }

        public void HideLinesTip()
        {
            if (this.ui != null)
            {
                this.ui.uiTip.HideLinesTip();
            }
        }

        public void SetBackgroundVisible(bool visible)
        {
            if (this.ui != null)
            {
                this.ui.SetBackgroundVisible(visible);
            }
        }
    }

    /// <summary>
    /// Controller for the boot UI scene, whose GUI serves as the view for the dialog and tip
    /// managers. Other scenes use it for the fade-out.
    /// </summary>
    public class SceneMiniUI : Bean<SceneMiniUI>, IUIScene
    {
        [LeakCheck]
        private GUIMini ui;

        /// <summary>
        /// Both managers are cached in OnInit; the attach and detach calls below need OnInit to
        /// have run.
        /// </summary>
        private UiDialogMan uiDialogMan;
        private UITipMan uiTipMan;
        private bool loading = false;

        public override void OnInit()
        {
            this.uiDialogMan = Bean<UiDialogMan>.Instance;
            this.uiTipMan = Bean<UITipMan>.Instance;
        }

        public bool IsSceneAwaken()
        {
            return this.ui != null;
        }

        public string GetSceneFile()
        {
            // Located by a name from AppConfig rather than by SceneId.
            return ScenePath.GetExternalSceneFileByName(AppConfig.path.scene_boot_ui);//not SceneId
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_MINI_UI;
        }

        /// <summary>
        /// The view is attached to both managers, so their dialogs and tips appear in this scene.
        /// </summary>
        public void OnSceneAwake(GUIMini ui)
        {
            this.ui = ui;

            this.uiDialogMan.AttachView(ui);
            this.uiTipMan.AttachView(ui);
        }

        public void OnSceneDestroy()
        {
            this.DestroyScene();
        }

        /// <summary>
        /// Throws when the GUI is not set, before awake or after DestroyScene. The fade coroutine
        /// is started and not waited on.
        /// </summary>
        public void OnMainSceneReadyToShow()
        {
            if (this.ui == null)
            {
                throw new Exception("scene ui is not awaken or destroyed");
            }
            Co.Start(SceneFade.Instance.FadeOut());
        }

        /// <summary>
        /// Detaches the managers before destroying the view so they do not keep the destroyed GUI.
        /// The detach runs even when no GUI was set.
        /// </summary>
        public void DestroyScene()
        {
            this.uiDialogMan.DetachView();
            this.uiTipMan.DetachView();
            if (this.ui != null)
            {
                GameObject.Destroy(this.ui.gameObject);
            }
           
            this.ui = null;
        }
    }

    /// <summary>
    /// Controller for the start film scene. Becoming awake starts the fade-out, and WatchFilm plays
    /// the film while logging its start and finish.
    /// </summary>
    public class SceneStartFilm : Bean<SceneStartFilm>, IUIScene
    {
        [LeakCheck]
        private GUIStartFilm gui;

        public string GetSceneFile()
        {
            return ScenePath.GetExternalSceneFileById(SceneId.SCENE_START_FILM);
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_MAJOR;
        }

        public bool IsSceneAwaken()
        {
            return this.gui != null;
        }

        /// <summary>
        /// The field is nulled only when a GUI existed, so calling this twice is harmless.
        /// </summary>
        public void DestroyScene()
        {
            if (this.gui != null)
            {
                GameObject.Destroy(this.gui.gameObject);
                this.gui = null;
            }
        }

        public void OnSceneAwake(GUIStartFilm guiStartFilm)
        {
            this.gui = guiStartFilm;

            Bean<SceneMiniUI>.Instance.OnMainSceneReadyToShow();
        }


        /// <summary>
        /// Does nothing and logs nothing without a GUI. Otherwise it logs the start, waits for the
        /// film's WaitResult, ignores its bool value and logs the finish only after the wait
        /// completes.
        /// </summary>
        public IEnumerator WatchFilm()
        {
            if (this.gui == null)
            {
                yield break;
            }

            AnalyzeLogMan.SendLog(AnalyzeLogMan.START_FILM);
            WaitResult<bool> r = this.gui.WatchFilm();
            yield return r.Wait();
            AnalyzeLogMan.SendLog(AnalyzeLogMan.FINISH_FILM);
        }

        public void OnSceneDestroy()
        {
            this.DestroyScene();
        }
    }
}
