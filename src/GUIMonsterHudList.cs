/*
 * Builds and manages the row of monster HUDs for the fight view. InitMonsterList creates one HUD
 * per monster from a prefab chosen by monster size and stores it at the monster's index. It places
 * each HUD so its X matches where that monster appears on screen, by projecting the monster's
 * world position through the dungeon camera and back through the NGUI camera. HUD clicks are
 * forwarded as OnMonsterClick with the monster index, and long presses show a stat tip. Init must
 * run first, because the position math reads the GUIFight it stores.
 */
using System;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

/// <summary>
/// 怪物电脑界面
/// </summary>
public class GUIMonsterHudList : MonoBehaviour
{
    /// <summary>
    /// Proto of小怪物
    /// </summary>
    [HasComponent(typeof(GUIMonsterHud))]
    public GameObject protoMonsterHudSmall;
    /// <summary>
    /// 小怪物宽度
    /// </summary>
    public float widthMonsterHudSmall;

    /// <summary>
    /// Proto of中怪物
    /// </summary>
    [HasComponent(typeof(GUIMonsterHud))]
    public GameObject protoMonsterHudMedium;
    /// <summary>
    /// 中怪物宽度
    /// </summary>
    public float widthMonsterHudMedium;

    /// <summary>
    /// Proto of大怪物
    /// </summary>
    [HasComponent(typeof(GUIMonsterHud))]
    public GameObject protoMonsterHudLarge;
    /// <summary>
    /// 大怪物宽度
    /// </summary>
    public float widthMonsterHudLarge;

    /// <summary>
    /// Proto of超大怪物
    /// </summary>
    [HasComponent(typeof(GUIMonsterHud))]
    public GameObject protoMonsterHudExtraLarge;
    /// <summary>
    /// 超大怪物宽度
    /// </summary>
    public float widthMonsterHudExtraLarge;

    /// <summary>
    /// 怪物排序时，排在前面的选中提示框
    /// </summary>
    public GameObject goPickMonster;

    /// <summary>
    /// container of the monster 's GUIMonsterHud
    /// </summary>
    public GameObject listContainer;

    /// <summary>
    /// Set by Init. It supplies the dungeon camera, the scene's monster list and the layout root
    /// used for positioning.
    /// </summary>
    GUIFight gui;
    /// <summary>
    /// this is NGUI camera.
    /// </summary>
    Camera nguiCam;
    /// <summary>
    /// this is camera which render the dungeon scene.
    /// </summary>
    Camera sceneCam;

    /// <summary>
    /// Kept after HideSelection, so GetSelection still returns the last index shown.
    /// </summary>
    int selectedMonsterIndex;
    /// <summary>
    /// Indexed by monster index, not by creation order.
    /// </summary>
    List<GUIMonsterHud> monsterHudList = new List<GUIMonsterHud>();

    public event Action<int> OnMonsterClick;

    public void Init(GUIFight gui)
    {
        this.gui = gui;
        HideSelection();
    }

    /// <summary>
    /// Get怪物HUD List
    /// </summary>
    public List<GUIMonsterHud> GetMonsterHudList()
    {
        return monsterHudList;
    }

    /// <summary>
    /// An index at or beyond Count gives null instead of throwing.
    /// </summary>
    public GUIMonsterHud GetMonsterHud(int monsterIndex)
    {
        if (monsterIndex < monsterHudList.Count)
        {
            return monsterHudList[monsterIndex];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 清除怪物列表
    /// </summary>
    public void ClearMonsterList()
    {
        // Removes every child under the container. The list is then replaced, so no old HUD
        // references remain.
        ClearAll();
        foreach (var hud in monsterHudList)
        {
            UnityEngine.Object.Destroy(hud);
        }
        monsterHudList = new List<GUIMonsterHud>();
    }

    /// <summary>
    /// Maps a size to its prefab. Small, and any size without its own case, uses the small prefab.
    /// </summary>
    private GameObject GetProtoMonsterHudOfSize(Dravonix.ConfMonster.MonsterSize size)
    {
        switch (size)
        {
            case ConfMonster.MonsterSize.MONSTER_SIZE_EXTRA_LARGE:
                return protoMonsterHudExtraLarge;
            case ConfMonster.MonsterSize.MONSTER_SIZE_LARGE:
                return protoMonsterHudLarge;
            case ConfMonster.MonsterSize.MONSTER_SIZE_MEDIUM:
                return protoMonsterHudMedium;
            default:
                return protoMonsterHudSmall;
        }
    }

    /// <summary>
    /// Same mapping as the prefab lookup, applied to the width configured for each size.
    /// </summary>
    public float GetWitdhMonsterHudOfSize(Dravonix.ConfMonster.MonsterSize size)
    {
        switch (size)
        {
            case ConfMonster.MonsterSize.MONSTER_SIZE_EXTRA_LARGE:
                return widthMonsterHudExtraLarge;
            case ConfMonster.MonsterSize.MONSTER_SIZE_LARGE:
                return widthMonsterHudLarge;
            case ConfMonster.MonsterSize.MONSTER_SIZE_MEDIUM:
                return widthMonsterHudMedium;
            default:
                return widthMonsterHudSmall;
        }
    }

    /// <summary>
    /// 初始化怪物列表
    /// </summary>
    public void InitMonsterList(List<DataMonster> monsterList)
    {       
        ClearMonsterList();
        // Sizing the list first lets each HUD be stored at its monster's index below. Monster
        // indices must lie in 0..Count-1, and a repeated index overwrites the earlier HUD.
        CollectionUtils.Resize(monsterHudList, monsterList.Count);
        foreach (var monsterData in monsterList)
        {
            var go = GameObject.Instantiate(
                GetProtoMonsterHudOfSize(monsterData.Conf.size), 
                Vector3.zero, 
                Quaternion.identity) as GameObject;
            go.transform.parent = listContainer.transform;
            go.transform.localScale = Vector3.one;
            // Positioned by the monster's own index, so the HUD sits over where that monster
            // stands in the scene.
            go.transform.localPosition = CalcMonsterPosition(monsterData.index);
            go.transform.localRotation = Quaternion.identity;

            var monsterHud = go.GetComponent<GUIMonsterHud>();
            monsterHud.InitMonster(gui, monsterData); 

            monsterHudList[monsterData.index] = monsterHud;

            // Each handler captures this iteration's HUD, so a click reports the right monster.
            monsterHud.OnMonsterClick += () =>
            {
                MonsterClicked(monsterHud);
            };
            monsterHud.OnMonsterHoldHover += (isPress) =>
            {
                MonsterHoldHover(monsterHud, isPress);
            };
        }
    }

    /// <summary>
    /// 展示选中的怪物索引
    /// </summary>
    public void ShowSelection(int monsterIndex)
    {
        goPickMonster.SetActive(true);
        // Moves the marker to the same X as that monster's HUD.
        goPickMonster.transform.SetXEx(CalcMonsterXPos(monsterIndex));
        selectedMonsterIndex = monsterIndex;
    }

    /// <summary>
    /// Get选中的怪物索引
    /// </summary>
    public int GetSelection()
    {
        return selectedMonsterIndex;
    }

    /// <summary>
    /// 隐藏选中
    /// </summary>
    public void HideSelection()
    {
        goPickMonster.SetActive(false);
    }

    void ClearAll()
    {
        GameObjectUtil.ClearAllChild(listContainer.gameObject);
    }

    Vector3 CalcMonsterPosition(int index)
    {
        return new Vector3(CalcMonsterXPos(index), 0, 0);
    }

    /// <summary>
    /// 计算index位置的怪物在NGUI上的X坐标
    /// </summary>
    float CalcMonsterXPos(int index)
    {
        // Both cameras are looked up on first use and cached.
        if(nguiCam == null)
        {
            nguiCam = NGUITools.FindCameraForLayer(UiMan.LayerNGUI);
        }

        if(sceneCam == null)
        {
            sceneCam = gui.uiDungeonContainer.cameraDungeon;
        }

        // A null entry in the scene's monster list puts the HUD at X 0.
        GUIMonster mst = gui.dungeonSceneMan.currentScene.monsterList[index];
        if(mst == null)
        {
            return 0;
        }
        // Converts scene world position to screen pixels, then through the NGUI camera back to
        // world space, then into rootFillWidth's local space, so the X matches the UI layout under
        // that root.
        var s = sceneCam.WorldToScreenPoint(mst.transform.position);
        var n = nguiCam.ScreenToWorldPoint(s);
        n = gui.rootFillWidth.transform.InverseTransformPoint(n);
        return n.x;
    }

    public void MonsterClicked(GUIMonsterHud hud)
    {
        // HUDs without monster data are ignored.
        if (hud != null && hud.Data != null)
        {
            OnMonsterClick(hud.Index);
        }
    }

    public void MonsterHoldHover(GUIMonsterHud hud, bool longPressed)
    {
        if (longPressed)
        {
            // The tip shows only the attack and defense above base. For example, a computed attack
            // of 1200 with BaseAtk 1000 shows 200.
            long cardMaxAtk = FightServer.Instance.CalcMonsterAttack(hud.Data);
            long cardMaxDef = FightServer.Instance.CalcMonsterDef(hud.Data);

            UITipMan.Instance.ShowIconTip(UIIconTip.MonsterIconTip(hud.Data,
                cardMaxAtk - hud.Data.BaseAtk,
                cardMaxDef - hud.Data.BaseDef));
        }
        else
        {
            // Releasing the press hides the tip.
            UITipMan.Instance.HideIconTip();
        }
    }

    /// <summary>
    /// Lets foreach run over this object directly with the list's struct enumerator, without
    /// boxing.
    /// </summary>
    public List<GUIMonsterHud>.Enumerator GetEnumerator()
    {
        return monsterHudList.GetEnumerator();
    }

}
