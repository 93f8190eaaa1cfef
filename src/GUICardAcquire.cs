/*
 * Holds references to the card-acquire screen's widgets and registers itself with the
 * SceneCardAcquire singleton in Awake, clearing that registration in OnDestroy, so the scene can
 * drive this screen. Two private helpers each play one named clip on the first legacy Animation
 * found under monsterRoot.
 */
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UnityEngine;
using Animator = UnityEngine.Animator;


public class GUICardAcquire : MonoBehaviour
{
    [HasComponent(typeof(GUICardUpgradeMaterialCard))]
    public GameObject cardIcon;
    public GameObject infoRoot;
    public GameObject clickNextTip;
    public UILabel cardTipLabel;
    public Transform monsterRoot;
    public Animator anim;
    public Animator bowlAnim;
    public Collider btnNext;
    public GameObject[] bgStars;
    public GameObject[] effectStars;
    
    protected void Awake()
    {
        // Awake runs when the object is created, so the scene holds this reference before any
        // Start callback runs.
        Bean<SceneCardAcquire>.Instance.SetUi(this);
    }

    protected void OnDestroy()
    {
        Bean<SceneCardAcquire>.Instance.ClearUi(this);
    }

    #region APIs
    private void PlayAttackAnimation()
    {
        if (monsterRoot != null)
        {
            var animation = monsterRoot.GetComponentInChildren<Animation>();
            string AnimName_Attack = "attack_01";
            // The indexer returns null for a clip the Animation does not have, so a model without
            // an attack clip is left as it is.
            if (animation != null && animation[AnimName_Attack] != null)
            {
                animation.Play(AnimName_Attack);
            }
        }
    }
    
    private void PlayStandAnimation()
    {
        if (monsterRoot != null)
        {
            var animation = monsterRoot.GetComponentInChildren<Animation>();
            string AnimName_Stand = "stand_01";
            // If monsterRoot, its Animation, or the stand clip is missing, nothing plays.
            if (animation != null && animation[AnimName_Stand] != null)
            {
                animation.Play(AnimName_Stand);
            }
        }
    }
    #endregion
}
