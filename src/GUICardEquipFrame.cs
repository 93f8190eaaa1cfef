/*
 * Chooses the frame sprite of an equip cell from its equip state and colour. The frame is hidden
 * for EQUIP_COLOR_NULL. An equipped item shows equipFrame with a colour word appended; any other
 * state shows the grey variant. Start is guarded by isStarted, so UpdateByContent can call it to
 * cache the UISprite before Unity does.
 */
using Dravonix;
using Dravonix.Unity;
using UIBase = Dravonix.Unity.UIBase;
using UnityEngine;
public class GUICardEquipFrame : MonoBehaviour
{
    public string equipFrame;
    public string equipStoneFrame;

    private UISprite uiFrameSprite;
    private bool isStarted;
    void Start()
    {
        if (isStarted)
        {
            return;
        }

        isStarted = true;
        uiFrameSprite = gameObject.GetComponentEx<UISprite>();
    }

    public void UpdateByContent(EquipCellType equipType, EquipColor color)
    {
        // UpdateByContent can run before Unity's Start; calling Start here makes sure
        // uiFrameSprite is set, and the flag keeps the lookup to one time.
        Start();
        if (color != EquipColor.EQUIP_COLOR_NULL)
        {
            uiFrameSprite.SetActiveEx(true);
            if (equipType == EquipCellType.TYPE_EQUIPED)
            {
                // Colours with no case here leave spriteName as the previous call set it.
                switch (color)
                {
                    case EquipColor.EQUIP_COLOR_WHITE:
                        // The sprite name is the prefix plus the colour word, for example a prefix
                        // of "frame_" with EQUIP_COLOR_WHITE gives "frame_white".
                        uiFrameSprite.spriteName = equipFrame + "white";
                        break;
                    case EquipColor.EQUIP_COLOR_GREEN:
                        uiFrameSprite.spriteName = equipFrame + "green";
                        break;
                    case EquipColor.EQUIP_COLOR_BLUE:
                        uiFrameSprite.spriteName = equipFrame + "blue";
                        break;
                    case EquipColor.EQUIP_COLOR_ORANGE:
                        uiFrameSprite.spriteName = equipFrame + "orange";
                        break;
                    case EquipColor.EQUIP_COLOR_PURPLE:
                        uiFrameSprite.spriteName = equipFrame + "purple";
                        break;
                }
            }
            else
            {
                // Every non-equipped state uses grey whatever the item's colour is, as long as the
                // colour is not null.
                uiFrameSprite.spriteName = equipFrame + "grey";
            }
        }
        else
        {
            uiFrameSprite.SetActiveEx(false);
        }
    }
}
