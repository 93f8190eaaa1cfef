/*
 * Drives the equipment forge dialog, which keeps a chain of item ids in Cmd.topEquipIdList and
 * always works on its last entry. Each refresh clears the planning fields, then runs a recursive
 * plan over the target's forge recipe. The plan fills moneyUsed, itemIdsWillForge and
 * itemsUsedForEquipForge and yields the Result that the forge button acts on. The refresh then
 * rebuilds the chain of cells above and the material slots below. Clicking a cell cuts the chain
 * back to that cell, and clicking a forgeable material appends it. A successful forge drops the
 * target from the chain, then refreshes the dialog or closes it when the chain is empty.
 */
using Dravonix.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using System.Linq;
using Dravonix.UI;

public class GUIMainDialogEquipForge : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public GameObject rootEquipList;
    #region Icon

    public GameObject listItemTemplate;

    #endregion
    /// <summary>
    /// Command passed to Show. topEquipIdList is the chain shown at the top: the first entry is the
    /// item the dialog was opened for and the last is the current forge target.
    /// </summary>
    public class Cmd
    {
        public int itemId;
        public List<int> topEquipIdList;

        public Cmd(int itemId)
        {
            this.itemId = itemId;

            // The chain starts with only the requested item, so the requested item is the first
            // forge target.
            this.topEquipIdList = new List<int>();
            this.topEquipIdList.Add(this.itemId);
        }
    }

    #region Life-Related

    /// <summary>
    /// Returned by GetCommandTypes to tell the UI stack that this dialog accepts Cmd commands.
    /// </summary>
    private static readonly Type[] COMMAND_TYPES =
    {
        typeof (Cmd)
    };

    private WaitResult<bool> wait;

    private Cmd cmd;

    private UIStack stack;

    private bool isStarted;

    private UIGrid uiTopEquipListGrid;

    /// <summary>
    /// Cells currently shown in the top chain; RefreshTopEquipList hands them back to the pool
    /// before building new ones.
    /// </summary>
    private List<GUIMainDialogEquipForgeTopListItem> topEquipItems = new List<GUIMainDialogEquipForgeTopListItem>();

    private Dravonix.UI.GameObjectPool pool;

    #endregion

    #region Icon

    /// <summary>
    /// Set while a forge commit or its animations run; while set, the forge button does nothing and
    /// Escape is swallowed without closing the dialog.
    /// </summary>
    public bool IconShowGoing { get; set; }

    #endregion

    #region Value-Members
    public Collider btnForge;
    public Collider cancelCollider;
    public UILabel moneyCostLabel;
    public UILabel nameLabel;
    public UIStatus forgeStatus;
    public GameObject rootButtonEffect;
    public GameObject gfxForgeableFlag;
    /// <summary>
    /// Local X/Y scale applied to the forgeable marker each time it is attached under
    /// rootButtonEffect.
    /// </summary>
    public float gfxForgeableFlagScaleX;
    public float gfxForgeableFlagScaleY;
    public GameObject forgeEffect;
    #endregion

    #region Life-Related

    private ItemMan itemMan;

    private GameData data;

    private GUICardItemNormal srcEquipIcon;

    private GUICardItemNormal[] matEquipIcons;

    /// <summary>
    /// Show calls this directly because it may run before Unity's own Start; the isStarted flag
    /// keeps setup to a single run either way.
    /// </summary>
    void Start()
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
        itemMan = Bean<ItemMan>.Instance;
        data = Bean<GameData>.Instance;

        // The pool is created only when both the grid and the template exist, and
        // RefreshTopEquipList returns early without a grid.
        uiTopEquipListGrid = rootEquipList.GetComponentEx<UIGrid>(ErrorBehaviour.LogError);
        if (uiTopEquipListGrid != null && listItemTemplate != null)
        {
            pool = new Dravonix.UI.GameObjectPool(listItemTemplate);
        }
        // The template itself stays hidden; only pooled copies of it appear in the list.
        listItemTemplate.SetActiveEx(false);

        srcEquipIcon = equipItem.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);

        // matEquipIcons lines up index for index with materialItems and materialNumLabels, and
        // material slot i of a recipe uses entry i of each.
        matEquipIcons = materialItems.Select(x => x.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError)).
            ToArray();
    }

    public GameObject equipItem;
    public GameObject[] materialItems;
    public UILabel[] materialNumLabels;
    public GUIMainDialogEquipForgeFlyList flyList;

    private void InitEvents()
    {
        // Clearing the handlers first keeps repeated setup from stacking duplicate click
        // callbacks.
        btnForge.ResetOnClick();
        btnForge.OnClick(OnBtnForge);
    }

    #endregion

    #region IUIEscapeReceivor

    /// <summary>
    /// Always reports Escape as handled; it pops the dialog only when no forge is in progress.
    /// </summary>
    public bool OnEscape()
    {
        if (IconShowGoing)
        {
            return true;
        }

        OnCancelClick();

        return true;
    }

    #endregion

    #region Component Lifetime

    /// <summary>
    /// Rebinds cancel each time the dialog is enabled and hides any forge effect left over from a
    /// previous run.
    /// </summary>
    protected void OnEnable()
    {
        RefreshCommonColliderClick();
        forgeEffect.SetActiveEx(false);
    }

    /// <summary>
    /// Hides any icon tip the dialog opened and destroys the forgeable marker, so ShowButtonEffect
    /// creates a new one on the next refresh.
    /// </summary>
    protected void OnDisable()
    {
        Bean<UITipMan>.Instance.HideIconTip();

        if (buttonEffect != null)
        {
            Destroy(buttonEffect);
        }
        forgeEffect.SetActiveEx(false);
    }

    private void RefreshCommonColliderClick()
    {
        cancelCollider.ResetOnClick();
        cancelCollider.OnClick(OnCancelClick);
    }

    #endregion

    #region UIStack

    private void OnCancelClick()
    {
        if (stack != null)
        {
            stack.PopAndReturn(null);
        }
    }

    /// <summary>
    /// Resets IconShowGoing because a forge that empties the chain closes the dialog while the flag
    /// is still set.
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();

        cmd = command as Cmd;
        this.stack = stack;
        gameObject.SetActiveEx(true);
        Singleton<UIEscapeMan>.Instance.Push(this);
        IconShowGoing = false;

        RefreshContent();
    }

    #endregion

    #region Animation

    /// <summary>
    /// Push moves the dialog in from the right and out to the left, and pop does the reverse;
    /// ResetHide only snaps the object back to its reset pose.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        switch (anim)
        {
            case UIElemAnimation.ShowPushStack:
                {
                    yield return AnimationController.Fly.FlyInFromRight(gameObject);
                }
                break;
            case UIElemAnimation.ShowPopStack:
                yield return AnimationController.Fly.FlyInFromLeft(gameObject);
                break;
            case UIElemAnimation.HidePushStack:
                yield return AnimationController.Fly.FlyOutToLeft(gameObject);
                break;
            case UIElemAnimation.HidePopStack:
                yield return AnimationController.Fly.FlyOutToRight(gameObject);
                break;
            case UIElemAnimation.ResetHide:
                GUIAnimationComponent.Reset(gameObject);
                // Don't play a transition animation
                yield break;
        }
    }

    #endregion

    #region IUIElem

    public ICollection<Type> GetCommandTypes()
    {
        return COMMAND_TYPES;
    }

    /// <summary>
    /// Clearing stack and cmd means a later OnCancelClick does nothing until Show is called again.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActiveEx(false);

        stack = null;
        cmd = null;
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command { get { return cmd; } }

    #endregion


    #region MainDataAction

    /// <summary>
    /// One material kind to animate on forge, with count capped at 3 by RefreshDownForgeArea.
    /// </summary>
    public struct FlyGroup
    {
        public ConfItem item;
        public int count;

        public FlyGroup(ConfItem item, int count)
        {
            this.item = item;
            this.count = count;
        }
    }

    /// <summary>
    /// Planning output, rebuilt from scratch on every RefreshContent: the button's result, the
    /// total money of all planned forges, and the ids to forge.
    /// </summary>
    private Dravonix.Result resultForBtnForge;
    private int moneyUsed;
    /// <summary>
    /// One entry per single forge the plan needs, the top item first and nested sub-forges after it
    /// in the order the recursion reached them.
    /// </summary>
    private List<int> itemIdsWillForge;
    /// <summary>
    /// Material id to the number of owned units the plan has already reserved, so later recipe
    /// lines do not count the same stock twice.
    /// </summary>
    private Dictionary<int, int> itemsUsedForEquipForge;
    private GameObject buttonEffect;
    private List<FlyGroup> flyGroups = new List<FlyGroup>(5);

    /// <summary>
    /// ResetDataStructure must run before RefreshForgeableState, because the planning methods add
    /// to moneyUsed and the lists instead of overwriting them.
    /// </summary>
    private void RefreshContent()
    {
        ResetDataStructure();
        resultForBtnForge = RefreshForgeableState(cmd.topEquipIdList[cmd.topEquipIdList.Count - 1]);
        RefreshTopEquipList();
        RefreshDownForgeArea();
    }

    private void RefreshTopEquipList()
    {
        if (rootEquipList == null || uiTopEquipListGrid == null)
        {
            return;
        }
        //Destory the old cells
        int len = topEquipItems.Count;
        // Cells are returned to the pool from the end backwards, and their slots are nulled rather
        // than removed.
        for (int i = len - 1; i >= 0; i--)
        {
            if (topEquipItems[i] != null)
            {
                topEquipItems[i].gameObject.SetActive(false);
                pool.Dealloc(topEquipItems[i].gameObject); 
                topEquipItems[i] = null;
            }
        }
        
        int count = cmd.topEquipIdList.Count;
        int indexOfList = 1;
        foreach (int itemId in cmd.topEquipIdList)
        {
            GameObject itemGo = pool.Alloc();
            //Create the item 
            itemGo.SetActiveEx(false);
            if (itemGo != null)
            {
                GUIMainDialogEquipForgeTopListItem item = itemGo.GetComponentEx<GUIMainDialogEquipForgeTopListItem>(ErrorBehaviour.LogError);
                ConfItem confItem = Config.Get<ConfItem>(itemId);
                if (item != null && confItem != null)
                {
                    // The second argument marks the final chain entry (indexOfList equals count),
                    // which is the current target.
                    item.DataUpdate(confItem, indexOfList == count, ChooseTopEquipListItem);
                    topEquipItems.Add(item);
                    rootEquipList.AddChild(itemGo);
                    itemGo.SetActive(true);
                }
            }
            ++indexOfList;
        }
        // Asks the grid to lay the new children out again.
        uiTopEquipListGrid.repositionNow = true;
    }

    /// <summary>
    /// Cuts the chain back to the clicked item. For example, with the chain [E, A, B] and A
    /// clicked, index is 1 and count is 3 - 1 - 1 = 1, so B is removed and A becomes the target.
    /// Clicking the last entry or an unknown id changes nothing.
    /// </summary>
    private void ChooseTopEquipListItem(int itemId)
    {
        int index = cmd.topEquipIdList.IndexOf(itemId);
        if (index != -1 && index < cmd.topEquipIdList.Count - 1)
        {
            int count = cmd.topEquipIdList.Count - index - 1;
            cmd.topEquipIdList.RemoveRange(index + 1, count);
            RefreshContent();
        }
    }

    /// <summary>
    /// Fills the lower area for the last chain entry: name, source icon, money cost, and one icon
    /// plus a "have/need" label for each recipe line.
    /// </summary>
    private void RefreshDownForgeArea()
    {
        int count = cmd.topEquipIdList.Count;
        int roleHasMoney = Bean<GameData>.Instance.net.role.money;

        if (count < 1)
        {
            return;
        }
        int itemId = cmd.topEquipIdList[count - 1];

        ConfItem topConfItem = Config.Get<ConfItem>(itemId);
        nameLabel.SetTextEx(string.Empty);
        moneyCostLabel.SetTextEx(string.Empty);
        // The forgeable marker follows CardMan's own check on the item, not resultForBtnForge.
        ShowButtonEffect(Bean<CardMan>.Instance.CanEquipForgeable(itemId) == Dravonix.Result.Success);
        // Rebuilt on every refresh so the fly animation only uses the current recipe.
        flyGroups = new List<FlyGroup>(5);

        if (topConfItem != null)
        {
            nameLabel.SetTextEx(topConfItem.Name);
            srcEquipIcon.SetIcon(
                Dravonix.Unity.IconUtils.ToDisplayIconEx(topConfItem));

            if (topConfItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
            {
                ConfEquipItem confEquipItem = topConfItem as ConfEquipItem;
                if (confEquipItem.forge_materials_needed != null)
                {
                    // The cost turns red when it exceeds the player's current money and green
                    // otherwise.
                    moneyCostLabel.SetTextEx(confEquipItem.forge_need_money.ToString(), confEquipItem.forge_need_money > roleHasMoney ? Color.red : Color.green);
                    int len = confEquipItem.forge_materials_needed.Length;

                    if (len > 0)
                    {
                        // Picks the status slot from the number of recipe lines: a recipe with 3
                        // materials sets status 2.
                        forgeStatus.CurrentStatus = len - 1;
                        int index = 0;
                        foreach (ConfEquipItem.ForgeMaterial material in confEquipItem.forge_materials_needed)
                        {
                            ConfItem confMatItem = Config.Get<ConfItem>(material.material_id);
                            if (matEquipIcons[index] != null)
                            {
                                matEquipIcons[index].SetIcon(
                                    Dravonix.Unity.IconUtils.ToDisplayIconEx(confMatItem, onClick: () =>
                                    {
                                        // Clicking a material icon may make that material the new
                                        // forge target; see ChooseDownEquipMaterialListItem.
                                        this.ChooseDownEquipMaterialListItem(confMatItem.itemid);
                                    }));
                            }

                            if (materialNumLabels[index] != null)
                            {
                                // Shows raw inventory against the need, for example "1/2",
                                // ignoring any reservations the plan made.
                                materialNumLabels[index].SetTextEx(string.Format("{0}/{1}", itemMan.CountItem(material.material_id), material.count));
                            }

                            // A material needing 5 units adds a group of 3, and one needing 2 adds
                            // a group of 2.
                            flyGroups.Add(new FlyGroup(confMatItem, material.count > 3 ? 3 : material.count));
                            ++index;
                        }
                    }
                }
            }
            else if (topConfItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                // Same layout as the equipment branch, read from the equip-material recipe type.
                ConfEquipMaterialItem confEquipMatItem = topConfItem as ConfEquipMaterialItem;
                if (confEquipMatItem.forge_materials_needed != null)
                {
                    moneyCostLabel.SetTextEx(confEquipMatItem.forge_need_money.ToString(), confEquipMatItem.forge_need_money > roleHasMoney ? Color.red : Color.green);
                    int len = confEquipMatItem.forge_materials_needed.Length;
                    if (len > 0)
                    {
                        forgeStatus.CurrentStatus = len - 1;
                        int index = 0;
                        foreach (ConfEquipMaterialItem.ForgeMaterial material in confEquipMatItem.forge_materials_needed)
                        {
                            ConfItem confMatItem = Config.Get<ConfItem>(material.material_id);
                            if (matEquipIcons[index] != null)
                            {
                                matEquipIcons[index].SetIcon(
                                    Dravonix.Unity.IconUtils.ToDisplayIconEx(confMatItem, onClick: () =>
                                    {
                                        this.ChooseDownEquipMaterialListItem(confMatItem.itemid);
                                    }));
                            }

                            if (materialNumLabels[index] != null)
                            {
                                materialNumLabels[index].SetTextEx(string.Format("{0}/{1}", itemMan.CountItem(material.material_id), material.count));
                            }

                            flyGroups.Add(new FlyGroup(confMatItem, material.count > 3 ? 3 : material.count));
                                ++index;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// A material that has its own recipe is appended to the chain and becomes the target. A
    /// material with no recipe opens the stone link dialog for that id instead.
    /// </summary>
    private void ChooseDownEquipMaterialListItem(int itemId)
    {
        ConfItem confItem = Config.Get<ConfItem>(itemId, true);
        if (confItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
        {
            ConfEquipItem confEquipItem = confItem as ConfEquipItem;
            if (confEquipItem.forge_materials_needed != null && confEquipItem.forge_materials_needed.Length>0)
            {
                cmd.topEquipIdList.Add(itemId);
                RefreshContent();
            }
            else
            {
                Bean<SceneMainMenu>.Instance.ShowEquipStoneLinkDialog(itemId, 0, 0);
            }
        }
        else if (confItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
        {
            ConfEquipMaterialItem confEquipMatItem = confItem as ConfEquipMaterialItem;
            if (confEquipMatItem.forge_materials_needed != null && confEquipMatItem.forge_materials_needed.Length>0)
            {
                cmd.topEquipIdList.Add(itemId);
                RefreshContent();
            }
            else
            {
                Bean<SceneMainMenu>.Instance.ShowEquipStoneLinkDialog(itemId, 0, 0);
            }
        }
    }

    /// <summary>
    /// Clears the planning state that the recursive checks add to.
    /// </summary>
    void ResetDataStructure()
    {
        this.resultForBtnForge = Dravonix.Result.None;
        this.moneyUsed = 0;
        this.itemIdsWillForge = new List<int>();
        this.itemsUsedForEquipForge = new Dictionary<int, int>();
    }

    /// <summary>
    /// Runs the recursive plan for itemId and turns it into the Result the forge button uses. If
    /// only the top item needs forging (one planned id), money decides between Success and
    /// EquipForgeMoneyNotEnough. If sub-forges are needed, the result is EquipForgeMaterialAllGot,
    /// with no money check here. A missing material gives EquipForgeMaterialLost.
    /// </summary>
    Dravonix.Result RefreshForgeableState(int itemId)
    {
        ConfItem confItem = Config.Get<ConfItem>(itemId, true);
        if (confItem == null)
        {
            return Dravonix.Result.ConfigNotExist;
        }

        if (confItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
        {
            ConfEquipItem confEquipItem = confItem as ConfEquipItem;
            Global.Assert(confEquipItem != null);
            if (confEquipItem.forge_materials_needed == null || confEquipItem.forge_materials_needed.Length == 0)
            {
                return Dravonix.Result.EquipCannotFromForge;
            }

            if (CanEquipForgeable(confEquipItem))
            {
                // The list always holds the top item, so a count of 1 means every material is
                // already owned.
                int itemWillForgeCount = itemIdsWillForge.Count;
                if (itemWillForgeCount == 1)
                {
                    //This is crucial for one-key-forge
                    if (data.net.role.money < moneyUsed)
                    {
                        return Dravonix.Result.EquipForgeMoneyNotEnough;
                    }
                    return Dravonix.Result.Success;
                }
                else
                {
                    // Tells OnBtnForge to run the one-key path, which confirms moneyUsed with the
                    // player before forging the whole plan.
                    return Dravonix.Result.EquipForgeMaterialAllGot;
                }
            }
            else
            {
                return Dravonix.Result.EquipForgeMaterialLost;
            }
        }
        else if (confItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
        {
            ConfEquipMaterialItem confEquipMatItem = confItem as ConfEquipMaterialItem;
            Global.Assert(confEquipMatItem != null);
            if (confEquipMatItem.forge_materials_needed == null || confEquipMatItem.forge_materials_needed.Length == 0)
            {
                return Dravonix.Result.EquipCannotFromForge;
            }

            if (CanEquipMaterialForgeable(confEquipMatItem))
            {
                int itemWillForgeCount = itemIdsWillForge.Count;
                if (itemWillForgeCount == 1)
                {
                    //This is crucial for one-key-forge
                    if (data.net.role.money < moneyUsed)
                    {
                        return Dravonix.Result.EquipForgeMoneyNotEnough;
                    }
                    return Dravonix.Result.Success;
                }
                else
                {
                    return Dravonix.Result.EquipForgeMaterialAllGot;
                }
            }
            else
            {
                return Dravonix.Result.EquipForgeMaterialLost;
            }
        }
        return Dravonix.Result.ItemIsNotEquipOrEquipMaterial;
    }
    /// <summary>
    /// Just consider Equip
    /// </summary>
    private bool CanEquipForgeable(ConfEquipItem item, int count = 1)
    {
        // Plans count forges of item, charging money and recording ids before checking materials.
        // Owned stock is reserved first, and any shortfall is forged recursively. Stops at the
        // first material that cannot be covered and leaves partial totals, which the next
        // ResetDataStructure clears.
        Global.Assert(item != null);

        if (item.forge_materials_needed == null || item.forge_materials_needed.Length == 0)
        {
            return false;
        }
        bool canForge = true;

        // Adds to the running total, so nested calls charge their own forges too.
        this.moneyUsed += item.forge_need_money * count;

        // Each unit to forge is recorded separately; forging 3 of a material adds its id 3 times.
        for (int i = 0; i < count; ++i)
        {
            itemIdsWillForge.Add(item.itemid);
        }

        foreach (ConfEquipItem.ForgeMaterial material in item.forge_materials_needed)
        {
            int itemUsedCount = 0;
            this.itemsUsedForEquipForge.TryGetValue(material.material_id, out itemUsedCount);
            // Stock still free for this plan: owning 5 with 3 already reserved leaves 2, and the
            // result never goes below 0.
            int countOfItemWillHave = Math.Max(0, itemMan.CountItem(material.material_id) - itemUsedCount);

            if (countOfItemWillHave < material.count * count)
            {
                // Example: needing 2 per forge with count 1 and 1 free unit gives a shortfall of
                // 1. The free unit is reserved below, and 1 more unit is planned as a forge.
                int countOfMaterialNeededForTopEquip = material.count * count - countOfItemWillHave;
                ConfItem confItem = Config.Get<ConfItem>(material.material_id, true);
                if (confItem == null)
                {
                    canForge = false;
                    break;
                }

                if (confItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
                {
                    if (itemUsedCount > 0)
                    {
                        // Both branches store reserved-so-far plus free units, which means every
                        // owned unit of this material is now reserved.
                        this.itemsUsedForEquipForge[material.material_id] = itemUsedCount + countOfItemWillHave;
                    }
                    else
                    {
                        this.itemsUsedForEquipForge[material.material_id] = countOfItemWillHave;
                    }
                    // Recurses for the shortfall; its result replaces canForge, and a failure
                    // stops the loop just below.
                    canForge = CanEquipForgeable(confItem as ConfEquipItem, countOfMaterialNeededForTopEquip);
                }
                else if (confItem.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
                {
                    if (itemUsedCount > 0)
                    {
                        this.itemsUsedForEquipForge[material.material_id] = itemUsedCount + countOfItemWillHave;
                    }
                    else
                    {
                        this.itemsUsedForEquipForge[material.material_id] = countOfItemWillHave;
                    }
                    canForge = CanEquipMaterialForgeable(confItem as ConfEquipMaterialItem, countOfMaterialNeededForTopEquip);
                }
                else
                {
                    // A material that is neither equipment nor equip material cannot be forged, so
                    // the plan fails.
                    canForge = false;
                    break;
                }
                if (canForge == false)
                {
                    break;
                }
            }
            else
            {
                if (itemUsedCount > 0)
                {
                    // Stock covers the need, so only need × count is reserved. With itemUsedCount
                    // at 0, both branches give the same value.
                    this.itemsUsedForEquipForge[material.material_id] = itemUsedCount + material.count * count;
                }
                else
                {
                    this.itemsUsedForEquipForge[material.material_id] = material.count * count;
                }
            }
        }
        return canForge;
    }

    /// <summary>
    /// Same planning as CanEquipForgeable for equip-material recipes, except that any shortfall is
    /// always planned as another equip material.
    /// </summary>
    private bool CanEquipMaterialForgeable(ConfEquipMaterialItem item, int count = 1)
    {
        Global.Assert(item != null);
        if (item.forge_materials_needed == null || item.forge_materials_needed.Length == 0)
        {
            return false;
        }
        bool canForge = true;    
        this.moneyUsed += item.forge_need_money*count;

        for (int i = 0; i < count; ++i)
        {
            itemIdsWillForge.Add(item.itemid);
        }

        foreach (ConfEquipMaterialItem.ForgeMaterial material in item.forge_materials_needed)
        {
            int itemUsedCount = 0;
            this.itemsUsedForEquipForge.TryGetValue(material.material_id, out itemUsedCount);
            int countOfItemWillHave = Math.Max(0, itemMan.CountItem(material.material_id) - itemUsedCount);

            if (countOfItemWillHave < material.count*count)
            {
                int countOfMaterialNeededForTopEquip = material.count * count - countOfItemWillHave;
                // A shortfall material that is not an equip material gives null here and fails the
                // plan.
                ConfEquipMaterialItem confItem = Config.Get<ConfEquipMaterialItem>(material.material_id, true);
                if (confItem == null)
                {
                    canForge = false;
                    break;
                }

                if (itemUsedCount > 0)
                {
                    this.itemsUsedForEquipForge[material.material_id] = itemUsedCount + countOfItemWillHave;
                }
                else
                {
                    this.itemsUsedForEquipForge[material.material_id] = countOfItemWillHave;
                }
                canForge = CanEquipMaterialForgeable(confItem, countOfMaterialNeededForTopEquip);
                if (canForge == false)
                {
                    break;
                }
            }
            else
            {
                if (itemUsedCount > 0)
                {
                    this.itemsUsedForEquipForge[material.material_id] = itemUsedCount + material.count * count;
                }
                else
                {
                    this.itemsUsedForEquipForge[material.material_id] = material.count * count;
                }
            }
        }
        return canForge;
    }
    /// <summary>
    /// Ignored while a forge is running. Any result other than the two forge paths is shown to the
    /// player as a floating message.
    /// </summary>
    private void OnBtnForge()
    {
        if (IconShowGoing)
        {
            return;
        }
        if (resultForBtnForge == Dravonix.Result.Success)
        {
            Co.Start(SubmitForgeItem());
        }
        else if (resultForBtnForge == Dravonix.Result.EquipForgeMaterialAllGot)
        {
            Co.Start(SubmitOneKeyForgeItem());
        }
        else
        {
            Bean<UITipMan>.Instance.ShowFloatMessage(resultForBtnForge);
        }
    }

    /// <summary>
    /// Forges only the current target. The flag stays set through the server commit and the
    /// animations, so clicks and Escape are ignored until the step is done.
    /// </summary>
    private IEnumerator SubmitForgeItem()
    {
        IconShowGoing = true;
        TaskCardEquipForge.Result result = null;
        int id = cmd.topEquipIdList[cmd.topEquipIdList.Count-1];
        WaitResult<CommitResult> commitResult = Bean<ItemMan>.Instance.CommitCardEquipForge(id, x => result = x);
        yield return commitResult.Wait();
        
        // On rejection or no server result, the flag is cleared and the dialog stays as it was.
        if (commitResult.Result.IsAccpeted == false || result == null)
        {
            IconShowGoing = false;
            yield break;
        }
        if (flyList != null && flyGroups != null && flyGroups.Count > 0)
        {
            yield return flyList.ShowForgeMaterialsFlyAnim(forgeStatus.CurrentStatus, flyGroups);
        }
        // Turning the effect off and on again makes it start over even if it is still active from
        // a previous forge.
        forgeEffect.SetActiveEx(false);
        forgeEffect.SetActiveEx(true);
        yield return new WaitForSeconds(1);
        // Dropping the forged target makes the previous chain entry the target again.
        cmd.topEquipIdList.Remove(id);
        Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.taskequipforge.ok"));

        // Lets other views pick up the changed money, items and cards.
        Bean<RoleMan>.Instance.BroadCastChangeEvent();
        Bean<ItemMan>.Instance.BroadCastChangeEvent();
        Bean<CardMan>.Instance.BroadCastChangeEvent();

        
        // If the chain is now empty, the dialog pops itself and IconShowGoing stays set until the
        // next Show.
        if (cmd.topEquipIdList.Count > 0)
        {
            RefreshContent();
            IconShowGoing = false;
        }
        else
        {
            OnCancelClick();
        }
    }

    /// <summary>
    /// Creates the marker once and keeps it while it stays shown; hiding it destroys it, so a later
    /// show creates a new one.
    /// </summary>
    private void ShowButtonEffect(bool beShow)
    {
        if (beShow)
        {
            if(buttonEffect == null && gfxForgeableFlag != null)
            {
                buttonEffect = Instantiate(gfxForgeableFlag) as GameObject;
            }
            if (buttonEffect != null)
            {
                buttonEffect.SetActiveEx(true);
                rootButtonEffect.AddChild(buttonEffect);
                
             // Re-applies the configured scale after each reparenting under rootButtonEffect.
             buttonEffect.transform.localScale = new Vector3(gfxForgeableFlagScaleX,gfxForgeableFlagScaleY,1);           
             }
        }
        else
        {
            Destroy(buttonEffect);
        }
    }

    /// <summary>
    /// After the player confirms the total moneyUsed, sends the whole plan as one commit.
    /// Cancelling only clears the busy flag.
    /// </summary>
    private IEnumerator SubmitOneKeyForgeItem()
    {
        IconShowGoing = true;
        WaitResult<bool> resultPrompt = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.equipforge.btnforge.onekey.confirm", new object[]{moneyUsed.ToString()}), null, null);
        yield return resultPrompt.Wait();
        if (resultPrompt.Result)
        {
            TaskCardEquipForge.Result result = null;
            List<int> messageUsed = new List<int>();

            // The plan is sent in reverse so sub-forges come before the items that consume them.
            // For example, [target, A] is sent as [A, target].
            int lenIdUsed = this.itemIdsWillForge.Count;
            for (int i = lenIdUsed - 1; i >= 0; --i)
            {
                messageUsed.Add(itemIdsWillForge[i]);
            }
            // Only the top target is removed from the chain afterwards; the sub-forged materials
            // were never chain entries.
            int id = cmd.topEquipIdList[cmd.topEquipIdList.Count - 1];
            WaitResult<CommitResult> commitResult = Bean<ItemMan>.Instance.CommitCardEquipForge(messageUsed,x => result = x);
            yield return commitResult.Wait();

            if (commitResult.Result.IsAccpeted == false || result == null)
            {
                IconShowGoing = false;
                yield break;
            }
            
            if (flyList != null && flyGroups != null && flyGroups.Count > 0)
            {
               yield return flyList.ShowForgeMaterialsFlyAnim(forgeStatus.CurrentStatus, flyGroups);
            }
            forgeEffect.SetActiveEx(false);
            forgeEffect.SetActiveEx(true);
            yield return new WaitForSeconds(1);
            cmd.topEquipIdList.Remove(id);
            Bean<UITipMan>.Instance.ShowFloatMessage(Locale.L("mainmenu.equip.taskequipforge.ok"));
            Bean<RoleMan>.Instance.BroadCastChangeEvent();
            Bean<ItemMan>.Instance.BroadCastChangeEvent();
            Bean<CardMan>.Instance.BroadCastChangeEvent();


            if (cmd.topEquipIdList.Count > 0)
            {
                RefreshContent();
                IconShowGoing = false;
            }
            else
            {
                OnCancelClick();
            }
        }
        else
        {
            IconShowGoing = false; 
        }
    }

    #endregion
}
