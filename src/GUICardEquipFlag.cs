/*
 * Shows at most one of two flag sprites on an equip cell. satisfyFlag marks an owned or forgeable
 * item whose level requirement is met. unsatisfyFlag marks one whose level requirement is not met.
 * Equipped and unforgeable items show neither flag, and so does every cell on another player's
 * card.
 */
using Dravonix;
using Dravonix.Unity;
using UIBase = Dravonix.Unity.UIBase;
using UnityEngine;
public class GUICardEquipFlag : MonoBehaviour
{
    public UISprite satisfyFlag;
    public UISprite unsatisfyFlag;

    public void UpdateByContent(EquipCellType type, bool isMyCard = true)
    {
        bool showSatisfy = false;
        bool showUnsatisfyFlag = false;
        // For another player's card both flags stay false, so both sprites are hidden.
        if (isMyCard)
        {
            switch (type)
            {
                case EquipCellType.TYPE_EQUIPED:
                    showSatisfy = false;
                    showUnsatisfyFlag = false;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED:
                    showSatisfy = true;
                    showUnsatisfyFlag = false;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_UNSATISFIEY:
                    showSatisfy = false;
                    showUnsatisfyFlag = true;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED:
                    showSatisfy = true;
                    showUnsatisfyFlag = false;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_UNSATISFIED:
                    showSatisfy = false;
                    showUnsatisfyFlag = true;
                    break;
                case EquipCellType.TYPE_UNEQUIPED_UNGOT_UNFORGEABLE:
                    showSatisfy = false;
                    showUnsatisfyFlag = false;
                    break;
            }
        }

        // Both flags are set on every call, so a flag left over from an earlier item in a reused
        // cell is turned off.
        satisfyFlag.SetActiveEx(showSatisfy);
        unsatisfyFlag.SetActiveEx(showUnsatisfyFlag);
    }
}
