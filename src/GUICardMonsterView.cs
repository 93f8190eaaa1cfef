/*
 * Displays one card's 3D model at monsterShowPosition, turns it under horizontal drags, and plays
 * stand, click and upgrade clips on it. It also runs an upgrade sequence of spinning card icons
 * followed by a success label. SetCard resolves the bundle path, and ShowModel loads and clones
 * the model and caches its Animation in anim, which every Play method reads. Start is guarded by
 * isStarted, and the public entry points call it first, so they work before Unity runs it.
 */
using System;
using System.Collections;
using System.Linq;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;
using UnityEngine;


public class GUICardMonsterView : MonoBehaviour
{
	/// <summary>
	/// Cast to int, the value picks the status shown on layoutStatus. UPGRADE is never shown
	/// directly: SetLayout loads the effect bundles and then shows MONSTER.
	/// </summary>
	public enum Layout {
		MONSTER,
		EVOLVE,
		UPGRADE,
	}

	/// <summary>
	/// Degrees of yaw per unit of horizontal drag. OnDrag negates it, so a delta.x of 20 turns the
	/// model by -10 degrees.
	/// </summary>
	private const float AngularSpeed = 0.5f;

	public Transform monsterShowPosition;

	public GameObject cardSpinAnimation;
    public GameObject effectRoot;
    public string upgradeSmallEffect;
    public string upgradeBigEffect;
	public GameObject layoutStatus;
	public GameObject bgRoot;
	public GameObject succLabelStatus;
    public GameObject shadowPrefab;

	Animation anim;
	GUICardSpinAnimation uiSpinAnimation;

	GameObject model;
	Action onUpgradeClick;

    private GameObject upgradeSmallEffectGo;
    private GameObject upgradeBigEffectGo;

	bool isStarted = false;
	void Start() 
    {
		if(isStarted) return;
		isStarted = true;
		this.uiSpinAnimation = this.cardSpinAnimation.GetComponentEx<GUICardSpinAnimation>(ErrorBehaviour.LogError);
		this.cardSpinAnimation.SetActive(false);
		this.onUpgradeClick = null;
    }
	public void SetLayout(Layout layout) 
    {
        if(layout == Layout.UPGRADE)
        {
            LoadEffects();
            layout = Layout.MONSTER;
        }
        UIStatus.SetStatus(this.layoutStatus, (int)layout, false);
    }

	public void SetCard(DataCard card) 
    {
        Start();
		ConfCard conf = card.Conf;
		Bean<CardMan>.Instance.ClearCardNewAndSaveIfNeed(card.serial);
		string model = BundlePath.GetByName(conf.model);
		this.ShowModel(model, card.Conf.star);
	}

    /// <summary>
    /// The effect is instantiated under effectRoot on first use, which needs its bundle loaded
    /// first by SetLayout(UPGRADE). If a particle system inside is already playing the call
    /// returns; otherwise the effect is switched off and on so it plays from the start.
    /// </summary>
    public void ShowUpgradeEffect(bool showBig = false)
    {
        if(showBig)
        {
            // Once OnEnable or OnDisable destroys effectRoot's children, Unity's overloaded ==
            // treats the destroyed instance as null, so it is instantiated again here.
            if(upgradeBigEffectGo == null)
            {
                upgradeBigEffectGo = LoadEffect(upgradeBigEffect);
                OUTools.AddChild(this.effectRoot, upgradeBigEffectGo);
            }
            if(upgradeBigEffectGo != null)
            {
                ParticleSystem parSys = upgradeBigEffectGo.GetComponentInChildrenEx<ParticleSystem>(ErrorBehaviour.LogError, ErrorBehaviour.Ignore);
                if(parSys != null && parSys.isPlaying)
                    return;
            }
            this.upgradeBigEffectGo.SetActiveEx(false);
            this.upgradeBigEffectGo.SetActiveEx(true);
        }
        else
        {
            if(upgradeSmallEffectGo == null)
            {
                upgradeSmallEffectGo = LoadEffect(upgradeSmallEffect);
                OUTools.AddChild(this.effectRoot, upgradeSmallEffectGo);
            }
            if(upgradeSmallEffectGo != null)
            {
                ParticleSystem parSys = upgradeSmallEffectGo.GetComponentInChildrenEx<ParticleSystem>(ErrorBehaviour.LogError, ErrorBehaviour.Ignore);
                if(parSys != null && parSys.isPlaying)
                    return;
            }
            this.upgradeSmallEffectGo.SetActiveEx(false);
            this.upgradeSmallEffectGo.SetActiveEx(true);
        }
    }

	/// <summary>
	/// The spin starts at radius 200 and speed 1 and fades in over 1 second while the speed ramps
	/// to 6. It then shrinks to radius 100 while fading out over 2.5 seconds, and then the success
	/// label and the model's upgrade clip play.
	/// </summary>
	public IEnumerator UpgradeAnimation(System.Collections.Generic.IEnumerable<DataCard> cards, int succ_level = 0, Action onClick = null)
    {
		Start();
		try
        {
			this.onUpgradeClick = onClick;
			this.cardSpinAnimation.SetActive(true);
			this.uiSpinAnimation.SetCards(cards);
			this.uiSpinAnimation.radius = 200;
			this.uiSpinAnimation.angularSpeed = 1f;
			yield return Co.Parallel(
				this.cardSpinAnimation.FadeIn(1f, false, 1f),
				this.uiSpinAnimation.SpeedAnimation(1f, 6f, 2.5f));
			yield return Co.Parallel(
				this.uiSpinAnimation.RadiusAnimation(200, 100, 2.5f),
				this.cardSpinAnimation.FadeOut(2.5f, false));

            try 
            {
                // With succ_level 0 the label keeps status 0, the same value the inner finally
                // restores, and no fade runs.
                UIStatus.SetStatus(this.succLabelStatus, succ_level, false);
                if(succ_level > 0)
                    yield return this.succLabelStatus.FadeIn(0.3f, false, 1f);
                PlayUpgradeAnimation();
	            yield return new WaitForSeconds(0.3f);
                if(succ_level > 0)
                    yield return this.succLabelStatus.FadeOut(0.3f, false);
            }
            finally
            {
                UIStatus.SetStatus(this.succLabelStatus, 0, false);
            } 
        }
        finally
        {
            // Both finally blocks also run on an exception or when the iterator is disposed early,
            // so the spin is hidden and the click callback dropped.
            this.cardSpinAnimation.SetActive(false);
            this.onUpgradeClick = null;
        }
    }

    /// <summary>
    /// Queues the stand clip behind the upgrade clip so the model returns to idle. With no
    /// Animation or no configured clip it does nothing.
    /// </summary>
    public void PlayUpgradeAnimation()
    {
        Start();
		if(this.anim != null && Config.cardconst.upgrade_animation != null)
        {
			this.anim.Play(Config.cardconst.upgrade_animation);
			this.anim.PlayQueuedWithClonedSpeed(Config.cardconst.stand_animation);
		}
    }

    protected void OnClick()
    {
        PlayClickAnimation();
        if(this.onUpgradeClick != null)
        {
			this.onUpgradeClick();
        }
    }

    /// <summary>
    /// Rotates about the model's local Y axis. Before a model is shown, or after OnDisable, there
    /// is nothing to turn.
    /// </summary>
    protected void OnDrag(Vector2 delta)
    {
		if(this.model != null)
        {
			this.model.transform.localRotation *= 
				Quaternion.Euler(0, delta.x * -AngularSpeed, 0);
        }
    }

    /// <summary>
    /// bgRoot is hidden while this view is enabled and shown again by OnDisable. Leftover effect
    /// instances are removed in both.
    /// </summary>
    protected void OnEnable()
    {
        this.bgRoot.SetActive(false);
        GameObjectUtil.ClearAllChild(this.effectRoot);
    }

    protected void OnDisable()
    {
        this.ClearModels();
        if(this.bgRoot != null)
        {
            this.bgRoot.SetActive(true);
        }
        GameObjectUtil.ClearAllChild(this.effectRoot);
    }

    private void LoadEffects()
    {
        Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(BundlePath.GetByName(upgradeSmallEffect), ResourceMan.Reason.TeamModel);
        Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(BundlePath.GetByName(upgradeBigEffect), ResourceMan.Reason.TeamModel);
        Bean<ResourceMan>.Instance.LoadAndUnload();
    }

    private GameObject LoadEffect(string effectName)
    {
        string path = BundlePath.GetByName(effectName);
        if(Bean<BundleLoader>.Instance.IsLoaded(path))
        {
            return GameObject.Instantiate(Bean<BundleLoader>.Instance.GetLoadedMainAsset<GameObject>(path)) as GameObject;
        }
        return null;
    }

    /// <summary>
    /// A null file only clears the current model. Otherwise the SingleModel allocation is released
    /// and marked for the new file before LoadAndUnload. The clone gets its collider disabled and a
    /// shadow below 4 stars (3 stars gets one, 4 does not).
    /// </summary>
    private void ShowModel(string file, int cardStar)
    {
		this.ClearModels();
		if(file != null)
        {
			Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);
			Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(file, ResourceMan.Reason.SingleModel);
			Bean<ResourceMan>.Instance.LoadAndUnload();
			if(Bean<BundleLoader>.Instance.IsLoaded(file))
            {
				Global.Assert(this.model == null);
				this.model = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(file);
				this.model.GetComponent<Collider>().SetEnabledEx(false);
				this.anim = this.model.GetComponentInChildrenEx<Animation>(ErrorBehaviour.LogWarn, ErrorBehaviour.LogWarn);
				
				if(cardStar < 4) GUIMonsterShadow.AddShadow(this.model, this.shadowPrefab);
				this.SetModelInitPos(this.monsterShowPosition);
				this.PlayStandAnimation();
            }
        }
    }

    private void ClearModels()
    {
        if(this.model != null)
        {
            GameObject.Destroy(this.model);
            model = null;
        }
    }

    private void SetModelInitPos(Transform pos)
    {
        model.transform.parent = pos;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
    }

    private void PlayStandAnimation()
    {
		if(this.anim != null)
        {
        	anim.Play(Config.cardconst.stand_animation);
        }
    }

    /// <summary>
    /// Only show clips that the model's Animation contains are candidates. One is picked at random,
    /// played, and the stand clip is queued after it; a null pick plays nothing.
    /// </summary>
    public void PlayClickAnimation()
    {
		if(this.anim != null && Config.cardconst.show_animations != null
		   && Config.cardconst.show_animations.Length > 0)
        {
			var available = Config.cardconst.show_animations.Where(x => anim[x] != null);
			string to_play = Rand.RandomSelect(available);
			if(to_play != null)
			{
				anim.Play(to_play);
				anim.PlayQueuedWithClonedSpeed(Config.cardconst.stand_animation);
			}
		}
    }
}
