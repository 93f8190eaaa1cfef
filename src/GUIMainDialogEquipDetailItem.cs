/*
 * Fills one row of the equip detail list. DataUpdate takes an Item wrapping either a ConfCard or a
 * ConfEquipItem and sets the title and icon to match. The icon component is looked up once, on
 * first use.
 */
using Dravonix.Unity;
using UnityEngine;
using Dravonix;

public class GUIMainDialogEquipDetailItem : UIListItem
{
    [HasComponent(typeof(GUICardItemNormal))]
    public GameObject item;
    public UILabel title;

    private GUICardItemNormal uiIcon;
    private bool isStarted = false;

    public class Item
    {
        public object conf;
        /// <summary>
        /// For cards this is the evolve level, shown as a "+n" suffix; the dialog passes 0 for
        /// equipment items.
        /// </summary>
        public int count;
        public Item(object conf, int count)
        {
            this.conf = conf;
            this.count = count;
        }
    }

    public override void DataUpdate(object itemConf)
    {
        // Ensures uiIcon is set even when DataUpdate runs before Unity has called Start.
        Start();
        Item data = itemConf as Item;
        if (data != null)
        {
            if (data.conf is ConfCard)
            {
                ConfCard card = data.conf as ConfCard;
                // A count of 2 gives the suffix "+2"; 0 gives an empty suffix.
                title.SetTextEx(Locale.L("mainmenu.equip.detail.card.name", card.Name, data.count > 0 ? ("+" + data.count) : string.Empty));

                uiIcon.SetIcon(card.ToDisplayIconEx());
            }
            else if (data.conf is ConfEquipItem)
            {
                ConfEquipItem equipItem = data.conf as ConfEquipItem;
                title.SetTextEx(equipItem.Name);
                uiIcon.SetIcon(((ConfItem)equipItem).ToDisplayIconEx());
            }
        }
    }

    private void Start()
    {
        if (isStarted)
        {
            return;
        }
        isStarted = true;
        uiIcon = item.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);
    }
}
