/*
 * Shows a card as an icon framed by a border matching its type, or hides the icon and borders.
 * Both methods fetch the GUICardIcon from cardIcon on first use, so either may be called first.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardUpgradeMaterialCard : MonoBehaviour
{
	[HasComponent(typeof(GUICardIcon))]
	public GameObject cardIcon;
    public GameObject borderRed;
    public GameObject borderGreen;
    public GameObject borderBlue;
    public GameObject borderYellow;
    public GameObject borderPurple;
    private GUICardIcon icon;

    public void ShowCard(DataCard card)
    {
        if(this.icon == null)
        {
            this.icon = this.cardIcon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
        }

        // At most one border is on: each of the five listed types enables its own, and any other
        // type leaves all of them off.
        var type = card.Type;
        this.borderBlue.SetActive(type == CellType.CELL_TYPE_BLUE);
        this.borderGreen.SetActive(type == CellType.CELL_TYPE_GREEN);
        this.borderPurple.SetActive(type == CellType.CELL_TYPE_PURPLE);
        this.borderRed.SetActive(type == CellType.CELL_TYPE_RED);
        this.borderYellow.SetActive(type == CellType.CELL_TYPE_YELLOW);
        this.icon.gameObject.SetActive(true);
        // The icon is re-enabled here because Hide switches it off.
        this.icon.SetAtlasAndSprite(card.Icon);
    }

    public void Hide()
    {
        if(this.icon == null)
        {
            this.icon = this.cardIcon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
        }
        this.borderBlue.SetActive(false);
        this.borderGreen.SetActive(false);
        this.borderPurple.SetActive(false);
        this.borderRed.SetActive(false);
        this.borderYellow.SetActive(false);
        this.icon.gameObject.SetActive(false);
    }
}
