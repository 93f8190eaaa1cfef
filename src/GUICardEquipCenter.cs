/*
 * Sets the center text and colour of one equip cell from its EquipCellType. On the player's own
 * card, each unequipped state gets a localized status line. Equipped cells get empty text, and so
 * do cells shown for another player's card. Only the low-level and unforgeable states are yellow;
 * every other case is green, including empty text.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
public class GUICardEquipCenter : MonoBehaviour
{
    public UILabel centerLabel;

    public void UpdateByContent(EquipCellType type, bool isMyCard = true)
    {
        string label = "";
        bool showColor = false;
        // When isMyCard is false the switch is skipped, so the label is cleared and coloured green
        // whatever the type is.
        if (isMyCard)
        {
            switch (type)
            {
                case EquipCellType.TYPE_EQUIPED:
                    label = "";
                    showColor = false;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED:
                    label = Locale.L("mainmenu.equip.unequiped.got.level.yes");
                    showColor = false;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_UNSATISFIEY:
                    label = Locale.L("mainmenu.equip.unequiped.got.level.no");
                    showColor = true;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED:
                    label = Locale.L("mainmenu.equip.unequiped.ungot.forgeable");
                    showColor = false;
                    break;
                // Both forgeable states use the same text and colour; the level check only matters
                // to the flag sprites.
                case EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_UNSATISFIED:
                    label = Locale.L("mainmenu.equip.unequiped.ungot.forgeable");
                    showColor = false;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_UNGOT_UNFORGEABLE:
                    label = Locale.L("mainmenu.equip.unequiped.ungot.unforgeable");
                    showColor = true;
                    break;
            }
        }

        // The text and the colour are set on every call, so a reused cell never keeps the text of
        // an earlier item.
        centerLabel.SetTextEx(label);
        if (showColor)
        {
            centerLabel.color = Color.yellow;
        }
        else
        {
            centerLabel.color = Color.green;
        }
    }
}
