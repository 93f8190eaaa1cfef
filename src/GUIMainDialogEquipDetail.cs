/*
 * Shows a stacked dialog for one item id carried in a Cmd. It lists the equipment items whose
 * forge materials include that id, and the base cards of card suites whose equip evolutions use
 * it. Show runs the one-time setup and stores the command and stack. It then registers the dialog
 * for escape handling, builds the data lists in RefreshDataList and turns them into pooled rows in
 * RefreshContent, in that order. The close button, the background collider and escape all pop the
 * stack. Hide clears the stack and command and unregisters from escape handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using System.Linq;

public class GUIMainDialogEquipDetail : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public Collider btnClose;
    public Collider cancelCollider;
    public GameObject gridItem;
    public UITable uiAreaTable;
    public UIGrid uiForgeGrid;
    public UIGrid uiEquipCardGrid;
    public GameObject forgeArea;
    public GameObject equipCardArea;
    public Transform bgForgeArea;
    public Transform bgEquipCardArea;

    public class Cmd
    {
        public int itemId;
        public Cmd(int itemId)
        {
            this.itemId = itemId;
        }
    }

    private Dravonix.WaitResult<bool> wait;

    /// <summary>
    /// Guards Start because Show calls it directly and Unity may call it again, so the pool and
    /// button handler are set up only once.
    /// </summary>
    bool isStarted = false;

    Cmd cmd;

    UIStack stack;
    
    Dravonix.UI.GameObjectPool pool;
    List<GUIMainDialogEquipDetailItem> detailItems = new List<GUIMainDialogEquipDetailItem>();
    List<ConfEquipItem> equipItems;
    List<ConfCard> cards;
    /// <summary>
    /// Runs in step with cards: entry i holds the evolve level for cards[i].
    /// </summary>
    List<int> cardsEvolveLevels;

    /// <summary>
    /// Handed out by GetCommandTypes; Cmd is the only command type listed.
    /// </summary>
    private static readonly System.Type[] COMMAND_TYPES = new System.Type[]
    {
        typeof(Cmd),
    };

    private void Start()
    {
        if (isStarted)
        {
            return;
        }

        isStarted = true;
        ExtractComponents();
        InitEvents();
    }

    private void ExtractComponents()
    {
        if (gridItem != null)
        {
            pool = new GameObjectPool(gridItem);
        }

        // The template itself stays hidden, so only pooled copies of it appear in the grids.
        Dravonix.Unity.UIExtension.SetActiveEx(gridItem, false);
    }

    private void InitEvents()
    {
        btnClose.ResetOnClick();
        btnClose.OnClick(OnCancelClick);
    }

    public bool OnEscape()
    {
        OnCancelClick();
        return true;
    }

    /// <summary>
    /// The cancel collider is bound again on every enable, while the close button is bound only
    /// once in InitEvents.
    /// </summary>
    protected void OnEnable()
    {
        RefreshCommonColliderClick();
    }

    protected void OnDisable()
    {
        Dravonix.Bean<Dravonix.Unity.UITipMan>.Instance.HideIconTip();
    }

    void RefreshCommonColliderClick()
    {
        cancelCollider.ResetOnClick();
        cancelCollider.OnClick(OnCancelClick);
    }

    /// <summary>
    /// Before Show or after Hide the stack is null, so a click does nothing.
    /// </summary>
    void OnCancelClick()
    {
        if (stack != null)
        {
            stack.PopAndReturn();
        }
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        // Show can run before Unity has called Start, for example while the object is inactive, so
        // setup is forced here and the isStarted flag makes a later call a no-op.
        Start();

        // RefreshDataList reads cmd.itemId, so the command passed in must be a Cmd.
        cmd = command as Cmd;
        this.stack = stack;

        Dravonix.Unity.UIExtension.SetActiveEx(gameObject, true);
        Dravonix.Singleton<UIEscapeMan>.Instance.Push(this);

        RefreshDataList();

        RefreshContent();
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        switch (anim)
        {
            case UIElemAnimation.ShowPushStack:
                yield return Dravonix.Unity.AnimationController.Fly.FlyInFromRight(gameObject);
                break;
            case UIElemAnimation.ShowPopStack:
                yield return Dravonix.Unity.AnimationController.Fly.FlyInFromLeft(gameObject);
                break;
            case UIElemAnimation.HidePushStack:
                yield return Dravonix.Unity.AnimationController.Fly.FlyOutToLeft(gameObject);
                break;
            case UIElemAnimation.HidePopStack:
                yield return Dravonix.Unity.AnimationController.Fly.FlyOutToRight(gameObject);
                break;
            // Resets the object without animating; values not listed yield nothing.
            case UIElemAnimation.ResetHide:
                GUIAnimationComponent.Reset(gameObject);
                yield break;
        }
    }

    public ICollection<Type> GetCommandTypes()
    {
        return COMMAND_TYPES;
    }

    public void Hide()
    {
        Dravonix.Unity.UIExtension.SetActiveEx(gameObject,false);
        stack = null;
        cmd = null;
        Dravonix.Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get { return cmd; }
    }

    /// <summary>
    /// Rebuilds all three lists from config on every Show, so no results from an earlier item carry
    /// over.
    /// </summary>
    void RefreshDataList()
    {
        equipItems = new List<ConfEquipItem>();
        cards = new List<ConfCard>();
        cardsEvolveLevels = new List<int>();
        foreach (var item in Config.equipitems.Values)
        {
            if (item.forge_materials_needed != null)
            {
                foreach (var m in item.forge_materials_needed)
                {
                    if (m.material_id == cmd.itemId)
                    {
                        equipItems.Add(item);
                        // Stops at the first matching material, so an item that lists the material
                        // twice is added only once.
                        break;
                    }
                }
            }
        }
        foreach (var item in Config.cardsuites.Values)
        {
            // Test card suites are never listed.
            CardMan man = Dravonix.Bean<Dravonix.CardMan>.Instance;
            if (man.IsTestCardSuite(item.id) == true)
            {
                continue;
            }
            if (item.equip_evolves != null)
            {
                // evolveIndex is the position in equip_evolves, counted whether or not that step
                // matches. For example, with equip_evolves [a, b, c] and only c using the item,
                // the card is added with level 2. If several steps match, the same base card is
                // added once per matching step.
                int evolveIndex = 0;
                foreach (int id in item.equip_evolves)
                {
                    ConfEquipEvolve evolve = Config.Get<ConfEquipEvolve>(id);
                    if (evolve != null && evolve.evolve_equip_item_id.Contains(cmd.itemId))
                    {
                        int baseCardId = item.GetBaseCardID();
                        cards.Add(Dravonix.Config.Get<ConfCard>(baseCardId));
                        cardsEvolveLevels.Add(evolveIndex);
                    }
                    evolveIndex++;
                }
            }
        }
    }

    void RefreshContent()
    {
        if (uiForgeGrid == null || uiEquipCardGrid == null)
        {
            return;
        }

        // Returns the previous rows to the pool. Slots are set to null rather than removed, and
        // the null check skips slots freed by an earlier refresh.
        int count = detailItems.Count;
        for (int i = count - 1; i >= 0; i-- )
        {
            if (detailItems[i] != null)
            {
                detailItems[i].gameObject.SetActive(false);
                this.pool.Dealloc(detailItems[i].gameObject);
                detailItems[i] = null;
            }
        }
        Dravonix.Unity.UIExtension.SetActiveEx(forgeArea, equipItems.Count > 0);

        foreach (var item in equipItems)
        {
            GameObject itemObj = this.pool.Alloc();
            // Each row stays hidden while it is filled and parented, and is shown only once its
            // data is set.
            Dravonix.Unity.UIExtension.SetActiveEx(itemObj, false);

            if (itemObj != null)
            {
                GUIMainDialogEquipDetailItem comp = itemObj.GetComponentEx<GUIMainDialogEquipDetailItem>(ErrorBehaviour.LogError);
                if (comp != null)
                {
                    comp.DataUpdate(new GUIMainDialogEquipDetailItem.Item(item, 0));
                    detailItems.Add(comp);
                    OUTools.AddChild(uiForgeGrid.gameObject, itemObj);
                    itemObj.SetActive(true);
                }
            }
        }
        uiForgeGrid.repositionNow = true;
        if (equipItems.Count > 0)
        {
            Vector3 scale = bgForgeArea.localScale;
            // The background height grows with the row count: 3 items give (3 + 1) * 50 + 10 =
            // 210.
            scale.y = ((equipItems.Count + 1) * 50 + 10);
            bgForgeArea.localScale = scale;
        }

        Dravonix.Unity.UIExtension.SetActiveEx(equipCardArea, cards.Count > 0);
        int cardIndex = 0;
        foreach (var card in cards)
        {
            GameObject cardObj = this.pool.Alloc();

            Dravonix.Unity.UIExtension.SetActiveEx(cardObj, false);

            if (cardObj != null)
            {
                GUIMainDialogEquipDetailItem comp = cardObj.GetComponentEx<GUIMainDialogEquipDetailItem>(ErrorBehaviour.LogError);
                if (comp != null)
                {
                    // cardIndex advances even when a row cannot be built, so it stays aligned with
                    // cardsEvolveLevels.
                    comp.DataUpdate(new GUIMainDialogEquipDetailItem.Item(card, cardsEvolveLevels[cardIndex]));
                    detailItems.Add(comp);
                    OUTools.AddChild(uiEquipCardGrid.gameObject, cardObj);
                    cardObj.SetActive(true);
                }
            }
            cardIndex++;
        }
        uiEquipCardGrid.repositionNow = true;
        if (cards.Count > 0)
        {
            Vector3 scale = bgEquipCardArea.localScale;
            scale.y = ((cards.Count + 1) * 50 + 10);
            bgEquipCardArea.localScale = scale;
        }

        // The outer table is repositioned after both grids so that the two areas stack according
        // to their new visibility.
        if (uiAreaTable != null)
        {
            uiAreaTable.repositionNow = true;
        }
    }
}
