/*
 * Shows up to three preview card models for a VIP lottery activity, each under a cardPos anchor
 * with a colour effect matching the card's cell type. LoadLotteryCardScene stores the activity
 * configuration and calls ShowLotteryCardScene, which can be called again later to rebuild the
 * scene from it. A rebuild destroys the earlier models and effects, marks the model bundles, loads
 * them in one call, then clones and places each model. Disabling the object destroys everything
 * and releases the model resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using Dravonix;
using Dravonix.Unity;

using CellType = Dravonix.CellType;

public class GUIVipLotteryCardScene : MonoBehaviour
{
    public GameObject redEffect;
    public GameObject greenEffect;
    public GameObject blueEffect;
    public GameObject purpleEffect;
    public GameObject yellowEffect;
    public Transform[] cardPos;
    public UILabel infoLabel;

    /// <summary>
    /// Each build fills three entries, one per slot. A slot without a model holds null.
    /// </summary>
    private List<GameObject> cardObjects;
    private List<string> cardSources;
    private List<GameObject> effects;
    private ConfActivityLotteryWeight confActivity;

    void OnEnable()
    {
    }

    void OnDisable()
    {
        DestroyCardScene();
    }

    /// <summary>
    /// Releases the SingleModel resources, then destroys the models and effects. Their entries are
    /// set to null but the list length is kept, so a later DestroyObjects pass finds nothing to
    /// destroy.
    /// </summary>
    public void DestroyCardScene()
    {
        Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);
        Bean<ResourceMan>.Instance.UnloadUnused();
        if (cardObjects != null) {
            int cardCount = cardObjects.Count;
            for (int i = 0; i < cardCount; ++i) {
                if (cardObjects[i] != null) {
                    Destroy(cardObjects[i]);
                }
                cardObjects[i] = null;
            }
        }

        if (effects != null) {
            int effectCount = effects.Count;
            for (int i = 0; i < effectCount; ++i) {
                if (effects[i] != null) {
                    Destroy(effects[i]);
                }
                effects[i] = null;
            }
        }
    }

    /// <summary>
    /// Destroys the objects but leaves the list unchanged. ShowLotteryCardScene replaces both lists
    /// right after calling it.
    /// </summary>
    private void DestroyObjects(List<GameObject> objects)
    {
        if (objects == null) {
            return;
        }
        for (int i = 0; i < objects.Count; ++i) {
            if (objects[i] != null) {
                Destroy(objects[i]);
            }
        }
    }

    public IEnumerator LoadLotteryCardScene(ConfActivityLotteryWeight confActivity)
    {
        this.confActivity = confActivity;
        ShowLotteryCardScene();
        yield return null;
    }

    /// <summary>
    /// Needs confActivity to have been set by LoadLotteryCardScene, because it reads show_cards and
    /// the description from it.
    /// </summary>
    public void ShowLotteryCardScene()
    {
        DestroyObjects(cardObjects);
        DestroyObjects(effects);
        cardObjects = new List<GameObject>(3);
        cardSources = new List<string>();
        effects = new List<GameObject>();

        infoLabel.SetTextEx(confActivity.show_cards_desc != null ? Locale.L(confActivity.show_cards_desc) : string.Empty);
        // Earlier SingleModel marks are dropped before the new models are marked, so LoadAndUnload
        // below works on this build's set.
        Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);
        int beginCardCount = confActivity.show_cards.Length;
        // Only the first three show_cards are used. A slot beyond the list, or with no ConfCard,
        // keeps an empty source and a null effect.
        for (int i = 0; i < 3; ++i) {
            cardSources.Add(string.Empty);
            effects.Add(null);
            if (i < beginCardCount) {
                ConfCard card = Config.Get<ConfCard>(confActivity.show_cards[i]);
                if (card != null) {
                    cardSources[i] = BundlePath.GetByName(card.model);
                    if (cardSources[i] != string.Empty) {
                        Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(cardSources[i], ResourceMan.Reason.SingleModel);
                    }

                    // Cell types other than the five listed get no effect.
                    if (card.cell_type == CellType.CELL_TYPE_RED) {
                        effects[i] = Instantiate(redEffect) as GameObject;
                    } else if (card.cell_type == CellType.CELL_TYPE_GREEN) {
                        effects[i] = Instantiate(greenEffect) as GameObject;
                    } else if (card.cell_type == CellType.CELL_TYPE_BLUE) {
                        effects[i] = Instantiate(blueEffect) as GameObject;
                    } else if (card.cell_type == CellType.CELL_TYPE_PURPLE) {
                        effects[i] = Instantiate(purpleEffect) as GameObject;
                    } else if (card.cell_type == CellType.CELL_TYPE_YELLOW) {
                        effects[i] = Instantiate(yellowEffect) as GameObject;
                    }
                }
            }
        }

        // All marked models are loaded here in one call, before the loop below clones them.
        Bean<ResourceMan>.Instance.LoadAndUnload();

        int cardPosCount = cardPos.Length;
        for (int i = 0; i < 3; ++i) {
            cardObjects.Add(null);
            // A model is placed only when its path is non-empty and the slot has a cardPos anchor.
            // With two anchors, for example, the third card gets no model.
            if (cardSources[i] != string.Empty && i < cardPosCount) {
                cardObjects[i] = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(cardSources[i]);
                cardObjects[i].transform.parent = cardPos[i];
                cardObjects[i].transform.localPosition = Vector3.zero;
                cardObjects[i].transform.localRotation = Quaternion.identity;
                cardObjects[i].transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                cardObjects[i].SetActive(true);
                if (effects[i] != null) {
                    effects[i].transform.parent = cardPos[i];
                    effects[i].transform.localPosition = Vector3.zero;
                    effects[i].transform.localRotation = Quaternion.identity;
                    effects[i].transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    // Puts the effect and its children on the anchor's layer.
                    NGUITools.SetLayer(effects[i], cardPos[i].gameObject.layer);
                    effects[i].SetActive(true);
                }

                // When the model has the stand clip, it becomes the default clip, is set to play
                // automatically, and starts right away.
                Animation cardAnim = cardObjects[i].GetComponentInChildrenEx<Animation>();
                string standAni = Config.cardconst.stand_animation;
                if (cardAnim != null && cardAnim[standAni] != null) {
                    cardAnim.clip = cardAnim[standAni].clip;
                    cardAnim.playAutomatically = true;
                    cardAnim.Play(standAni);
                }
            }
        }
    }
}
