/*
 * Manages the 3D side of one dungeon scene: it finds the scene's root GUIDungeonScene, parents it
 * under a container, places the dungeon camera at the battle center and spawns one GUIMonster per
 * monster of the current battle. Init must succeed before other members are used, since they read
 * the root, gui and camera it sets. Monster x positions are worked out in 2D HUD space so each
 * model lines up with its HUD slot, then projected onto a plane through the root. monsterList
 * mirrors battle.monsterList index for index, with null for dead monsters.
 */
namespace Dravonix.Unity {

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix.UI;

public class DungeonScene {

  /// <summary>
  /// Delay in seconds after each monster spawn, dead ones included, so n monsters take n * 0.2 s to
  /// appear.
  /// </summary>
  const float TimeBetweenMonsterSpawn = 0.2f;

  public static readonly Vector3 MonsterHitOffset = new Vector3(0, 65, 0);

  /// <summary>
  /// Its z of 7 is also the depth CalcMonsterRotation uses to turn a monster's x offset into a yaw.
  /// </summary>
  static readonly Vector3 CameraOffsetToBattle = new Vector3(0, 1f, 7f);

  public int sceneId;
  public GUIDungeonScene root;
  GameObject container;
  Camera cameraDungeon;
  GameObject monsterSelection;
  /// <summary>
  /// Plane through the root whose normal points from the dungeon camera toward the root; monster
  /// positions are projected onto it.
  /// </summary>
  Plane monsterShowPlane;

  public List<GUIMonster> monsterList = new List<GUIMonster>();
  GUIFight gui;
  /// <summary>
  /// A value of -1 means no battle is shown yet; MoveToNextBattle skips a battle whose index
  /// matches it.
  /// </summary>
  int battleIndex = -1;

  public DataBattle DataBattle {
    get; private set;
  }
  public ConfDungeonScene Conf {
    get { 
      return Config.Get<ConfDungeonScene>(sceneId, true);
    }
  }

  public DungeonScene(int sceneId) {
    this.sceneId = sceneId;
  }

  public bool Init(GUIFight gui, Camera cameraDungeon, Camera cameraUI) {
    this.gui = gui;
    this.cameraDungeon = cameraDungeon;

    // Any GUIDungeonScene among the loaded objects becomes the root; a scene without one makes
    // Init fail.
    this.root = Object.FindObjectOfType<GUIDungeonScene>();

    if (this.root == null) {
      LogMan.Error("Unable to find root object from scene: {0}", sceneId);
      return false;
    }

    monsterShowPlane = new Plane(root.transform.position - cameraDungeon.transform.position, root.transform.position);

    return true;

  }

  public void Reset() {
    battleIndex = -1;
    DataBattle = null;
  }

  public void AttachToContainer(GameObject container) {
    this.container = container;
    this.root.transform.parent = this.container.transform;
    this.root.transform.localPosition = Vector3.zero;

    // The camera is placed in its parent's local space at the battle center plus
    // CameraOffsetToBattle, so a center of (0, 0, 0) gives (0, 1, 7).
    cameraDungeon.transform.localPosition = CalcCameraPos();
  }

  public void SelectMonster(int monsterIndex) {
    var monster = GetMonster(monsterIndex);
    if (monster == null) {
      return;
    }

    // don't show the selection icon if the monster is already over
    if (monster.IsOver) {
      return;
    }

    // The selection marker is created once and then reused; HideSelection deactivates and
    // unparents it rather than destroying it.
    if (!monsterSelection) {
      monsterSelection = gui.uiDungeonContainer.CreateMonsterSelection();
    }

    monsterSelection.SetActive(true);
    monsterSelection.transform.parent = root.transform;
    monsterSelection.transform.position = monster.transform.position;
  }

  public void HideSelection() {
    if (monsterSelection) {
      monsterSelection.SetActive(false);
      monsterSelection.transform.parent = null;
    }
  }

  public GUIMonster GetMonster(int monsterIndex) {
    // Indices past the end return null, as do slots of dead monsters, so callers must handle null.
    if (monsterIndex < monsterList.Count) {
      return monsterList[monsterIndex];
    } else {
      return null;
    }
  }

  public void RestoreBattle(int dungeonId, DataBattle battle) {
    // Restoring copies battle.index directly and shows monsters at once, with no spawn effects or
    // delays.
    battleIndex = battle.index;
    DataBattle = battle;

    if (Bean<FightMan>.Instance.IsBossBattle(battle)) {
      var conf = Config.Get<ConfDungeon>(dungeonId, true);
      if (conf != null && !string.IsNullOrEmpty(conf.boss_bgm)) {
        MusicPlayer.Instance.PlayMusic(conf.boss_bgm, true);
      }
    }

    // Progress is shown 1-based, so battleIndex 0 of 5 battles shows 1 of 5.
    gui.uiStatus.ShowProgress(battleIndex + 1, gui.BattleCount);
    RestoreMonsterList(battle);
  }

  public IEnumerator StartDungeon() {
    return root.StartDungeonAnim(gui);
  }

  public IEnumerator MoveToNextBattle(int dungeonId, DataBattle battle) {

    // Visiting the battle already on screen does nothing, so the same battle's monsters are not
    // spawned twice.
    if (battle.index == battleIndex) {
      yield break;
    }

    DataBattle = battle;
    // The counter moves forward by one rather than taking battle.index, so from -1 the first
    // battle becomes 0.
    battleIndex++;

    // if assigned boss bgm, then set boss bgm
    var conf = Config.Get<ConfDungeon>(dungeonId, true);
    if (Bean<FightMan>.Instance.IsBossBattle(battle) && conf != null && !string.IsNullOrEmpty(conf.boss_bgm)) {
      MusicPlayer.Instance.PlayMusic(conf.boss_bgm, true);
    }

    // When the config is missing or WhereEverythingBegins is set, progress is shown at once and
    // monsters spawn with no progress animation; otherwise, after a 0.5 s pause, the progress
    // animation and the monster spawns run in parallel.
    if (conf != null && !conf.WhereEverythingBegins) {

      yield return new WaitForSeconds(0.5f);
      gui.uiStatus.ShowProgress(battleIndex + 1, gui.BattleCount);

      yield return Co.Parallel(
        gui.uiProgressPanel.ShowProgressAnim(gui.visualEffectAni, battleIndex, battleIndex + 1, gui.BattleCount),
        ShowMonsterListWithAnimation(battle));
    } else {
      gui.uiStatus.ShowProgress(battleIndex + 1, gui.BattleCount);
      yield return ShowMonsterListWithAnimation(battle);
    }
  }

  public void Unload() {
    if (root != null) {
      GameObject.Destroy(root.gameObject);
    }
  }

  IEnumerator ShowMonsterListWithAnimation(DataBattle battle) {
    ClearGUIMonsters();
    LoadResources(battle);
    
    using (var pos = TempList<float>.Alloc()) {
      CalculateMonsterListXPos(battle, pos);

      // Show effects are started with Co.Start and not awaited, so only the fixed spawn delay
      // paces the loop.
      for (int i = 0; i < battle.monsterList.Count; ++i) {
        var guiMonster = AddGUIMonster(battle.monsterList[i], pos[i]);

        if (guiMonster != null) {
          Co.Start(guiMonster.PlayMonsterShowVisualEffect());
        }
        yield return new WaitForSeconds(TimeBetweenMonsterSpawn);
      }
    }
  }

  void RestoreMonsterList(DataBattle battle) {
    ClearGUIMonsters();
    LoadResources(battle);

    using (var pos = TempList<float>.Alloc()) {
      CalculateMonsterListXPos(battle, pos);

      for (int i = 0; i < battle.monsterList.Count; ++i) {
        AddGUIMonster(battle.monsterList[i], pos[i]);        
      }
    }
  }

  /// <summary>
  /// Dead monsters add a null slot so monsterList indices stay equal to battle.monsterList indices.
  /// </summary>
  GUIMonster AddGUIMonster(DataMonster monster, float posIn2D) {
    if (monster.IsDead) {
      monsterList.Add(null);
      return null;
    }

    // LoadResources must have run for this battle first, since it marks each living monster's
    // model for loading.
    Global.Assert(Bean<BundleLoader>.Instance.IsLoaded(monster.CurrentModelFile), "Failed to load monster:" + monster.CurrentModelFile);

    var posIn3D = CalcMonsterPosition(posIn2D);
    var rot = CalcMonsterRotation(posIn3D.x);

    var guiMonster = CreateGUIMonster(monster, posIn3D, rot);

    monsterList.Add(guiMonster);
    return guiMonster;
  }

  GUIMonster CreateGUIMonster(DataMonster monster, Vector3 pos, Quaternion rot) {
    // The prototype is instantiated at the origin, then parented to the root and given local
    // position, rotation and unit scale, so placement is relative to the root.
    var go = Object.Instantiate(gui.uiDungeonContainer.protoMonster, Vector3.zero, Quaternion.identity) as GameObject;
    go.transform.parent = root.transform;
    go.transform.localPosition = pos;
    go.transform.localRotation = rot;
    go.transform.localScale = Vector3.one;

    var guiMonster = go.AddComponent<GUIMonster>();
    guiMonster.Init(monster, gui);
    return guiMonster;
  }

  void ClearGUIMonsters() {
    foreach (var guiMonster in monsterList) {
      if (guiMonster != null) {
        GameObject.Destroy(guiMonster.gameObject);
      }
    }
    monsterList.Clear();
  }

  void LoadResources(DataBattle battle) {
    // always unload battle model
    Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.BattleModel);

    // Every battle-model allocation was released just above and only living monsters are marked
    // again, so when LoadAndUnload runs, models marked only for earlier battles are no longer
    // requested.
    foreach (var monster in battle.monsterList) {
      if (monster.IsDead) {
        continue;
      }

      // load battle model
      Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(monster.CurrentModelFile, ResourceMan.Reason.BattleModel);
    }

    Bean<ResourceMan>.Instance.LoadAndUnload();
  }

  /// <summary>
  /// Spreads monsters across the HUD width with equal gaps, where n monsters leave n + 1 gaps; for
  /// example, width 1000 and HUD widths 200 and 300 give gaps of 500 / 3 ≈ 166.7 and centers at
  /// -233.3 and 183.3. Dead monsters still take their slot width, which keeps the other positions
  /// fixed.
  /// </summary>
  void CalculateMonsterListXPos(DataBattle battle, List<float> monsterPos2DX) {
    monsterPos2DX.Clear();

    var hudList = gui.uiMonsterHudList;

    float totalWidth = 0;
    float screenWidth = gui.uiRootFillWidth.targetWidth;

    foreach (var monster in battle.monsterList) {
      totalWidth += hudList.GetWitdhMonsterHudOfSize(monster.Conf.size);
    }

    float widthBetween = (screenWidth - totalWidth) / (battle.monsterList.Count + 1);
    float lastX = -screenWidth / 2;
    foreach (var monster in battle.monsterList) {
      lastX += widthBetween;

      float currentWidth = hudList.GetWitdhMonsterHudOfSize(monster.Conf.size);
      float currentX = lastX + currentWidth / 2;

      lastX += currentWidth;

      monsterPos2DX.Add(currentX);
    }
  }

  Vector3 CalcCameraPos() {
    return CurrentBattleCenterPos() + CameraOffsetToBattle;
  }

  Vector3 CalcMonsterPosition(float posIn2D) {
    // The HUD x becomes a world point and then a screen point of the UI 3D camera, and a ray
    // through that pixel is cast onto monsterShowPlane.
    var pos2d = gui.monsterHudList.transform.TransformPoint(new Vector3(posIn2D, 0));
    var screenPos = gui.ui3DCamera.WorldToScreenPoint(pos2d);
    var ray = gui.ui3DCamera.ScreenPointToRay(screenPos);

    float distance;

    Vector3 result;

    if (monsterShowPlane.Raycast(ray, out distance)) {
      var posInWorld = ray.GetPoint(distance);

      // convert to the coordinate space of monsterRoot
      result = root.transform.InverseTransformPoint(posInWorld);
    } else {
      // If the ray misses the plane, the point is taken along the same pixel at the root's screen
      // depth instead.
      float distanceToMonsterRoot = gui.ui3DCamera.WorldToScreenPoint(root.transform.position).z;

      result = root.transform.InverseTransformPoint(gui.ui3DCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, distanceToMonsterRoot)));
    }

    // Height is flattened to zero so every monster stands at the root's local ground level.
    result.Scale(new Vector3(1, 0, 1));
    return result;
  }

  /// <summary>
  /// Yaw is atan(-x / 7) in degrees, so x = 7 gives -45°, x = 0 gives 0° and x = -7 gives 45°.
  /// </summary>
  Quaternion CalcMonsterRotation(float x) {
    Quaternion rot = Quaternion.identity;
    // calculate y angle

    var angle = Mathf.Atan(-x / CameraOffsetToBattle.z);

    var yAngle = angle * Mathf.Rad2Deg;

    rot.eulerAngles = new Vector3(0, yAngle, 0);
    return rot;
  }

  public Vector3 CurrentBattleCenterPos() {
    return root.npcPos.localPosition;
  }

  public void ShowObjectAtBattleCenterPos(GameObject go, float timeToRemove) {
    go.transform.SetParentEx(root.transform, true);
    go.transform.localPosition = CurrentBattleCenterPos();
    
    GameObjectUtil.DeferredDestroy(go, timeToRemove);
  }

  /// <summary>
  /// If no live monster sits at the index, go is neither placed nor scheduled for destruction and
  /// stays with the caller.
  /// </summary>
  public void ShowObjectAtMonsterPos(int monsterIndex, GameObject go, float timeToRemove) {
    var monster = GetMonster(monsterIndex);

    if (monster != null) {
      go.transform.SetParentEx(root.transform, true);
      go.transform.localPosition = monster.transform.localPosition;
      
      GameObjectUtil.DeferredDestroy(go, timeToRemove);
    }
  }

  public int GetCurrentBattleId() {
    return Bean<FightMan>.Instance.GetBattleId(DataBattle);
  }
}

} // namespace Dravonix.Unity
