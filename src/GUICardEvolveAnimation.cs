/*
 * Holds the evolve screen's references: the source and evolved monster roots, the star sets from
 * before and after, the animator with its end state name, and the next button. It registers with
 * SceneCardEvolve in Awake and clears that registration in OnDestroy.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
using Animator = UnityEngine.Animator;

public class GUICardEvolveAnimation : MonoBehaviour
{
    public Transform monsterSourceRoot;
    public Transform monsterEvolveRoot;
    public GameObject infoRoot;
    public Animator anim;
    public string endStateName;
    public Collider btnNext;
    public GameObject[] beforeBgStars;
    public GameObject[] beforeStars;
    public GameObject[] afterBgStars;
    public GameObject[] afterStars;
    
    protected void Awake()
    {
        Bean<SceneCardEvolve>.Instance.SetUi(this);
    }

    protected void OnDestroy()
    {
        Bean<SceneCardEvolve>.Instance.ClearUi(this);
    }
}
