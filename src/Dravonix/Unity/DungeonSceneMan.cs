/*
 * Loads a dungeon's scene bundle, clones it and wraps it in a DungeonScene that becomes
 * currentScene, unloading any previous one. Init must run first, since loading passes on the GUI
 * and cameras it stores; Clear drops the scene and the dungeon camera, so Init is needed again
 * afterward. GetCurrentBattlePos2D maps the battle center through the dungeon camera into the NGUI
 * root's local 2D space.
 */
namespace Dravonix.Unity {

using System.Linq;
using Dravonix.UI;
using System.Collections;
using UnityEngine;

public class DungeonSceneMan {

  public DungeonScene currentScene;

  Camera cameraDungeon;
  Camera cameraUi;
  
  UIRootFillWidth nguiRoot;

  GUIFight gui;

  public DungeonSceneMan() {}

  public void Init(GUIFight gui, GUIDungeonContainer dungeonContainer) {
    this.gui = gui;

    cameraDungeon = dungeonContainer.cameraDungeon;
    cameraUi = NGUIToolsEx.FindCameraForLayerMask(dungeonContainer.cameraUILayer.value);

    nguiRoot = NGUITools.FindActive<UIRootFillWidth>().FirstOrDefault();
  }

  public void Clear() {
    if (currentScene != null) {
      currentScene.Unload();
      currentScene = null;
    }
    cameraDungeon = null;
  }

  public IEnumerator StartDungeonAnim() {
    return currentScene.StartDungeon();
  }

  public IEnumerator LoadDungeon(DataDungeon dungeon, GameObject container, System.Action callback) {

    // Stays None if LoadScene ends without reporting, as when cloning fails, and is then logged
    // just like an explicit Failed; the callback runs only on success.
    var loadResult = Result.None;
    yield return LoadScene(dungeon, container, o=>{loadResult = o;});
    if (loadResult == Result.Success) {
      callback();
    } else {
      LogMan.Error("Failed to LOAD dungeon scene, dungeon id: {0}", dungeon.dungeonId);
    }
  }

  public IEnumerator LoadScene(DataDungeon dungeon, GameObject container, System.Action<Result> result) {
    var conf = dungeon.Scene;
    if (conf == null) {
      result(Result.Failed);
      yield break;
    }

    LogMan.Log("load dungeon scene {0}", conf);
    
    // Every location allocation is released before the new model is marked, so the previous
    // location's bundle is no longer requested.
    Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.Location);
    
    var file = BundlePath.GetByName(conf.model);
    Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(file, ResourceMan.Reason.Location);
    Bean<ResourceMan>.Instance.LoadAndUnload();
    var location = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(file);
    if (location == null) {
      LogMan.Error("LoadScene Fail: {0} {1}", conf.model);
      yield break;
    }

    // The old scene is unloaded only after the new location clone exists.
    if (currentScene != null) {
      currentScene.Unload();
      currentScene = null;
    }

    var scene = new DungeonScene(conf.id);
    var initResult = scene.Init(gui, cameraDungeon, cameraUi);
    if (initResult == true) {
      scene.AttachToContainer(container);
      if (dungeon.ConfDungeon.bgm != null) {
        MusicPlayer.Instance.PlayMusic(dungeon.ConfDungeon.bgm, true);
      }
      currentScene = scene;
      result(Result.Success);
    } else {
      result(Result.Failed);
    }
  }

  public Vector2 GetCurrentBattlePos2D() {
    // Without a scene the origin is returned.
    if (currentScene == null) {
      return default(Vector3);
    }

    var scenePos = currentScene.CurrentBattleCenterPos();
    return ScenePosTo2D(scenePos);
  }

  Vector2 ScenePosTo2D(Vector3 scenePos) {
    var screenPos = cameraDungeon.WorldToScreenPoint(scenePos);
    var localPos = nguiRoot.ScreenToLocal(new Vector2(screenPos.x, screenPos.y));
    return localPos;
  }
}

} // namespace Dravonix.Unity
