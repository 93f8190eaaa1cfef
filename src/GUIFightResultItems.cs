/*
 * Runs the item page of the fight result. It can first show a full-clear award in the middle slot,
 * then the drop list, where cards start as rareness placeholders and are flipped one at a time.
 * Both public coroutines call Start themselves. ShowFullClearAward sets hasFirstClearAward, so
 * Show plays the hide animation before it reuses the same slots. Card flips run through
 * gui.WaitAnimFinishOrClick. A click there turns on a skip mode that reveals later cards without
 * animation, until a card new to the gallery comes up.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIFightResultItems : MonoBehaviour {
  /// <summary>
  /// The UIStatus layouts of the item page: normal spacing, or dense for five items and more.
  /// </summary>
  enum Status { Normal, Dense }

  /// <summary>
  /// Seconds the placeholders stay face down after the list has flown in, before the first flip.
  /// </summary>
  const float TimeBeforeTurnCards = 1.5f;

  public UIAtlas iconAtlas;
  public UILabel title;
  public GameObject titleRoot;
  public GameObject listRoot;
  [HasComponent(typeof(GUICardItemBag))]
  public GameObject[] cards;
  public GameObject cardTurnEffect;
  /// <summary>
  /// Indexed by rareness minus one, so rareness 1 uses element 0.
  /// </summary>
  public string[] iconForRareness;
  public float cardTurnEffectTimeBefore;
  public float cardTurnEffectTimeAfter;
 
  bool started;
  GUICardItemBag[] uiCards;
  /// <summary>
  /// Set once the award page is visible, so that Show hides it before filling the slots with drops.
  /// </summary>
  bool hasFirstClearAward;

  void Start() {
    if (started) return;
    started = true;
    uiCards = cards.Select(o => o.GetComponentEx<GUICardItemBag>()).ToArray();
  }

  public IEnumerator ShowFullClearAward(DataDungeon dungeon, DungeonStarsTracker starsTracker) {
    Start();
    // The award shows only on the fight that first reaches full clear: the old status is not
    // full-cleared and the new one is.
    if (DungeonStatusHelper.IsFullCleared(starsTracker.OldStatus) ||
        !DungeonStatusHelper.IsFullCleared(starsTracker.NewStatus)) {
      yield break;
    }

    HideCardTurnEffect();
    title.SetTextEx(Locale.L("fightresult.fullclearaward"));
    UIStatus.SetStatus(gameObject, (int)Status.Normal);
    foreach (var ico in uiCards) ico.SetIcon(null);
    // Every slot is cleared and the award goes into index 2, the third slot, so cards needs at
    // least three entries.
    var icon = uiCards[2];
    var firstClearAward = Bean<DungeonMan>.Instance.FormatFirstClearAward(dungeon.ConfDungeon);
    // The award is a card, else an item, else a plain icon with its amount as overlay. Each
    // tooltip shows while the icon is held and is cleared when b turns false.
    if (firstClearAward.card != null) {
      icon.SetIcon(IconUtils.ToDisplayIconEx(firstClearAward.card, null, onHoldHover: b => {
        Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.CardIconTip(firstClearAward.card) : null);
        return true;
      }));
    } else if (firstClearAward.item != null) {
      icon.SetIcon(IconUtils.ToDisplayIconEx(firstClearAward.item,
          status: firstClearAward.item.NeedShowOldFrame ? DisplayIconStatus.ShowOldFrame : 0,
          onHoldHover: b => {
        Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.ItemIconTip(firstClearAward.item) : null);
        return true;
      }));
    } else {
      icon.SetIcon(IconUtils.ToDisplayIconEx(firstClearAward.icon,
          overlay: Locale.L("fightresult.itemcount", firstClearAward.num),
          status: DisplayIconStatus.ShowOldFrame,
          onHoldHover: b => {
        Bean<UITipMan>.Instance.ShowIconTip(b ? UIIconTip.CommonAwardIconTip(firstClearAward.num) : null);
        return true;
      }));
    }
    hasFirstClearAward = true;
    yield return PlayShowAnimation();
  }

  public IEnumerator Show(GUIFightResult gui, DataDungeon dungeon, CardPackTracker cardChange) {
    Start();

    // A drop with a card id becomes a card and a drop with an item id and positive count becomes
    // an item, so one drop can add to both lists.
    var dataCards = dungeon.battleAndDrops.Where(d => d.drop != null && d.drop.cardId > 0)
        .Select(d => new DataCard(d.drop.serial, d.drop.cardId, d.drop.cardLevel)).ToArray();
    var dataItems = dungeon.battleAndDrops.Where(d => d.drop != null && d.drop.itemId > 0 && d.drop.itemCount > 0)
        .Select(d => new DataItem(d.drop.itemId, d.drop.itemCount)).ToArray();
    // With no drops the page is not touched at all, so a full-clear award already on screen stays
    // as it is.
    if (!dataCards.Any() && !dataItems.Any()) {
      yield break;
    }

    HideCardTurnEffect();
    if (hasFirstClearAward) {
      yield return PlayHideAnimation();
    }

    title.SetTextEx(Locale.L("fightresult.drops"));
    // i is the next free slot, shared by cards and then items, so cards always take the first
    // slots.
    var i = 0;
    foreach (var card in dataCards) {
      if (i >= uiCards.Length) {
        LogMan.Warning("You got " + dataCards.Count() + " cards, but the UI can only display " + uiCards.Length + " cards.");
        break;
      }
      uiCards[i].SetIcon(IconUtils.ToDisplayIconEx(iconAtlas.name + "/" + RarenessIconName(card)));
      i++;
    }

    var lenItems = dataItems.Length;
    for (var itemIndex = 0; itemIndex < lenItems; itemIndex++) {
      if (i >= uiCards.Length) {
        LogMan.Warning("You got " + dataItems.Count() + " items, but the UI can only display " + uiCards.Length + " items.");
        break;
      }
      uiCards[i].SetIcon(ToIcon(dataItems[itemIndex]));
      i++;
    }

    // Five or more filled slots switch to the dense layout; for example, 3 cards plus 2 items
    // gives 5, so Dense. The remaining slots are set empty.
    UIStatus.SetStatus(gameObject, i >= 5 ? (int)Status.Dense : (int)Status.Normal);
    while (i < uiCards.Length) {
      uiCards[i].SetEmpty();
      i++;
    }
    // Reset so the flip loop walks the card slots from the start; the item slots already show
    // their final icons.
    i = 0;

    yield return PlayShowAnimation();
    yield return new WaitForSeconds(TimeBeforeTurnCards);

    // The acquire animation plays only for the first drop of each new gallery id; a second copy in
    // the same fight flips as an old card.
    var shownCardIds = new HashSet<int>();
    var skipCard = false;
    foreach (var card in dataCards) {
      if (i >= uiCards.Length) break;
      var uiCard = uiCards[i];
      var isNewGallaryCard = cardChange.IsNewCardGalleryId(card.id) && !shownCardIds.Contains(card.id);
      // A new gallery card ends skip mode, so an earlier click never skips its acquire animation.
      if (skipCard && isNewGallaryCard) {
        skipCard = false;
      }
      if (skipCard) {
        RevealOldCard(uiCard, card);
      }
      else if (isNewGallaryCard) {
        shownCardIds.Add(card.id);
        yield return RevealNewGallaryCardAnim(uiCard, card);
      } else {
        // A click during this flip sets skipCard, and later old cards are then revealed at once.
        yield return gui.WaitAnimFinishOrClick(RevealOldCardAnim(uiCard, card), () => skipCard = true);
      }
      i++;
    }
    HideCardTurnEffect();
  }

  IDisplayIcon ToIcon(DataItem item) {
    return IconUtils.ToDisplayIconEx(item,
        status: item.NeedShowOldFrame ? DisplayIconStatus.ShowOldFrame : 0,
        onHoldHover: hover => {
      Bean<UITipMan>.Instance.ShowIconTip(hover ? UIIconTip.ItemIconTip(item) : null);
      return true;
    });
  }

  string RarenessIconName(DataCard card) {
    var rareness = card.Conf.rareness;
    // An out-of-range rareness returns null, and the placeholder path then ends with the atlas
    // name and a slash.
    if (rareness < 1 || card.Conf.rareness > iconForRareness.Length) {
      LogMan.Warning("Cannot find icon for rareness " + rareness);
      return null;
    }
    return iconForRareness[rareness - 1];
  }

  void ShowCardTurnEffectAt(Vector3 position) {
    cardTurnEffect.transform.position = position;
    cardTurnEffect.SetActive(true);
  }

  void HideCardTurnEffect() {
    cardTurnEffect.SetActive(false);
  }

  IEnumerator RevealNewGallaryCardAnim(GUICardItemBag uiCard, DataCard card) {
    yield return Bean<SceneCardAcquire>.Instance.CardAcquiredAnim(card);
    yield return RevealOldCardAnim(uiCard, card);
  }

  /// <summary>
  /// If the coroutine is stopped and disposed before the flip point, the finally block still
  /// reveals the card, so the slot never stays a placeholder.
  /// </summary>
  IEnumerator RevealOldCardAnim(GUICardItemBag uiCard, DataCard card) {
    var cardRevealed = false;
    try {
      ShowCardTurnEffectAt(uiCard.transform.position);
      yield return Co.WaitForSeconds(cardTurnEffectTimeBefore);
      RevealOldCard(uiCard, card);
      cardRevealed = true;
      yield return Co.WaitForSeconds(cardTurnEffectTimeAfter);
      HideCardTurnEffect();
    } finally {
      if (!cardRevealed) {
        RevealOldCard(uiCard, card);
      }
    }
  }

  void RevealOldCard(GUICardItemBag uiCard, DataCard card) {
    uiCard.SetIcon(IconUtils.ToDisplayIconEx(card, null, Locale.L("fightresult.cardoverlay", card.lv)));
  }

  /// <summary>
  /// Fades the title and flies the list out to the left in parallel, then deactivates the page.
  /// </summary>
  IEnumerator PlayHideAnimation() {
    AnimationController.Fade.Reset(titleRoot, true);
    yield return Co.Parallel(
      AnimationController.Fade.FadeOut(titleRoot, 0.1f),
      AnimationController.Fly.FlyOutToLeft(listRoot, 0f, 0.3f));
    this.SetActiveEx(false);
  }

  IEnumerator PlayShowAnimation() {
    // Activated first so that the fade and fly-in run on visible objects.
    this.SetActiveEx(true);
    AnimationController.Fade.Reset(titleRoot, false);
    yield return Co.Parallel(
      AnimationController.Fade.FadeIn(titleRoot, 0.1f),
      AnimationController.Fly.FlyInFromRight(listRoot, 0f, 0.3f));
  }
}
