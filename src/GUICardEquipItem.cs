/*
 * Renders one equip slot on a card and handles clicks on it. DataUpdate looks up the item's config
 * and asks ItemMan for the slot's EquipCellType. It passes that type to the frame, flag and center
 * components and dims the icon when the item is not equipped. Start caches the child components on
 * first use. Where a greyed shader is available and supported, Start puts it on the icon material,
 * and dimming is then done by tint. OnClick runs the ClickItem closure built by DataUpdate, which
 * gives the caller's action a callback that opens the equip formula dialog.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UIBase = Dravonix.Unity.UIBase;
using UnityEngine;
public class GUICardEquipItem : MonoBehaviour
{
    [HasComponent(typeof(GUICardIcon), typeof(UISprite))]
    public GameObject card;
    [HasComponent(typeof(GUICardEquipFrame))]
    public GameObject frame;
    [HasComponent(typeof(GUICardEquipFlag))]
    public GameObject flag;
    [HasComponent(typeof(GUICardEquipCenter))]
    public GameObject center;

    private bool isStarted;
    private GUICardIcon uiCard;
    private UISprite uiSprite;
    private GUICardEquipFrame uiFrame;
    private GUICardEquipFlag uiFlag;
    private GUICardEquipCenter uiCenter;

    [NonSerialized]
    public Action ClickItem;
    private int lastItemId;
    private bool hasGreyShader;

    /// <summary>
    /// Both DataUpdate and OnClick call Start, so the cached components are ready whichever runs
    /// first; isStarted makes the later calls return early.
    /// </summary>
    void Start()
    {
        if (isStarted == true)
        {
            return;
        }
        isStarted = true;
        uiCard = card.GetComponentEx<GUICardIcon>();
        uiSprite = card.GetComponentEx<UISprite>();
        uiFrame = frame.GetComponentEx<GUICardEquipFrame>();
        uiFlag = flag.GetComponentEx<GUICardEquipFlag>();
        uiCenter = center.GetComponentEx<GUICardEquipCenter>();
        Shader shader;
        // Android and iPhone use the masked variant of the greyed shader; all other platforms use
        // the plain one.
        if (PlatformInfo.Platform == Platform.Android || PlatformInfo.Platform == Platform.iPhone)
        {
            shader = Shader.Find("Unlit/Transparent Greyed Masked");
        }
        else
        {
            shader = Shader.Find("Unlit/Transparent Greyed");
        }
        // If the shader is not found or not supported, hasGreyShader stays false and DataUpdate
        // falls back to SetDarkenEx.
        if (shader != null && shader.isSupported)
        {
            uiSprite.material.shader = shader;
            hasGreyShader = true;
        }
    }

    public void DataUpdate(int index, int itemId, bool hasEquiped, DataCard relatedCard, Action<Action> action, bool isMyCard = true)
    {
        Start();
        ConfEquipItem confCard = Config.Get<ConfEquipItem>(itemId);
        // ClickItem is cleared before the lookup, so an unknown item id leaves no click action
        // from earlier data.
        ClickItem = null;

        if (confCard != null)
        {
            // lastItemId starts at 0, so the first valid id always loads the icon; after that the
            // icon is reloaded only when the id changes.
            if (lastItemId != itemId)
            {
                uiCard.SetAtlasAndSprite(confCard.icon);
            }
            EquipCellType type = Bean<ItemMan>.Instance.CheckEquipCellType(itemId, hasEquiped, relatedCard);
            if (hasGreyShader)
            {
                // With the greyed shader, dimming is done by tint: white when equipped, black in
                // every other state.
                this.uiSprite.color = type == EquipCellType.TYPE_EQUIPED ? Color.white : Color.black;
            }
            else
            {
                uiCard.SetDarkenEx(type != EquipCellType.TYPE_EQUIPED);
            }
            this.uiFrame.UpdateByContent(type, confCard.color);
            this.uiFlag.UpdateByContent(type, isMyCard);
            this.uiCenter.UpdateByContent(type, isMyCard);
            // The closure captures index, itemId, hasEquiped and relatedCard as passed to this
            // call, and reads relatedCard.serial only when clicked. The caller's action decides
            // whether and when to run the inner callback that opens the dialog.
            ClickItem = () =>
            {
                if (action != null)
                {
                    action(() =>
                    {
                        Bean<SceneMainMenu>.Instance.ShowDialogEquipFormula(itemId, relatedCard.serial, index, hasEquiped);
                    });
                }
            };
            lastItemId = itemId;
        }
        else
        {
            // An unknown item hides the icon; lastItemId is reset, so a later valid id
            // reloads it.
            lastItemId = 0;
            uiCard.SetAtlasAndSprite(null);
            uiCard.SetVisible(false);
        }
    }

    public void OnClick()
    {
        // Start is called in case a click arrives before Unity has started this component.
        Start();
        if (ClickItem != null)
        {
            ClickItem();
        }
    }
}
