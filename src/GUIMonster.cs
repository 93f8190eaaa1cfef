/*
 * Keeps a monster's 3D model under this object and plays its animation clips during the fight.
 * Init stores the data and the fight GUI and loads the model; SetModel can swap the model later.
 * The Animation found in the model is cached and used by every play call. Update restarts the
 * stand clip whenever nothing else is playing, until IsOver is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using LitJson;
using System.Runtime.CompilerServices;

public class GUIMonster : MonoBehaviour
{
    /// <summary>
    /// While true, Update no longer restarts the stand clip when a clip ends.
    /// </summary>
    public bool IsOver { get; set; }

    private Animation anim;
    private GameObject model;
    private GUIFight gui;

    private DataMonster data;
    public DataMonster Data
    {
        get { return data; }
    }

    public void Init(DataMonster monster, GUIFight gui)
    {
        this.gui = gui;
        data = monster;
        SetModel(data.CurrentModelFile);
    }

    /// <summary>
    /// The old model is destroyed before the new one loads. A shadow is added only when the monster
    /// config's star is below 4. If loading returns null, no model is kept and anim stays null, so
    /// animation calls do nothing.
    /// </summary>
    public void SetModel(string file)
    {
        if (model != null)
        {
            UnityEngine.Object.Destroy(model);
            model = null;
            anim = null;
        }

        model = InstantiateModel(file);
        if (model != null)
        {
            model.transform.parent = gameObject.transform;
            model.transform.localScale = Vector3.one;
            model.transform.localPosition = Vector3.zero;
            if (data.Conf.star < 4)
            {
                GUIMonsterShadow.AddShadow(model, gui.uiDungeonContainer.protoMonsterShadow);
            }

            anim = model.GetComponentInChildrenEx<Animation>(ErrorBehaviour.LogWarn);
        }
    }

    /// <summary>
    /// Hides the monster while a randomly chosen spawn effect plays on its index, then shows it
    /// again.
    /// </summary>
    public IEnumerator PlayMonsterShowVisualEffect()
    {
        this.SetActiveEx(false);
        VisualEffectAni uiVeAni = gui.visualEffectAni;
        DataIndexSet indexSet = new DataIndexSet(Index);
        yield return uiVeAni.PlayVisualEffect(
            Rand.RandomSelect(Config.fightani.monster_spawn_visual_effects),
            default(DataIndexSet), indexSet, default(DataCellPosSet));
        this.SetActiveEx(true);
    }

    public int Index { get { return data.index; } }

    public void Start()
    {
        SwitchAni(Config.cardconst.stand_animation);
    }

    public void Update()
    {
        if (anim != null && !anim.isPlaying && !IsOver)
        {
            SwitchAni(Config.cardconst.stand_animation);
        }
    }

    public IEnumerator PlayOverAni()
    {
        yield return PlayAni("dead_01", 1.5f);
    }

    public IEnumerator PlayHitAni()
    {
        yield return PlayAni("hit_01", 0.7f);
    }

    public IEnumerator PlayAttackAni()
    {
        yield return PlayAni("attack_01", 0.6f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SwitchAni(string aniName)
    {
        if (anim == null)
            return; // no animation
        if (anim[aniName] == null)
            return; // no such animation
        anim.Play(aniName);
    }

    /// <summary>
    /// Waits a fixed time rather than the clip's length. It still waits when the clip is missing.
    /// </summary>
    private IEnumerator PlayAni(string aniName, float timeForAni)
    {
        SwitchAni(aniName);
        yield return new WaitForSeconds(timeForAni);
    }

    private GameObject InstantiateModel(string file)
    {
        var instance = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(file);
        if (instance != null)
        {
            instance.name = "model";
            instance.ChangeLayer("NPC");
        }
        return instance;
    }
}
