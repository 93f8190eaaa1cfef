/*
 * List item for equipment forging that holds an equipment icon object and a next arrow.
 */
using Dravonix;
using Dravonix.Unity;
using UIBase = Dravonix.Unity.UIBase;
using UnityEngine;

public class GUIEquipForgeListItem : UIListItem
{
    [HasComponent(typeof(GUICardItemNormal))]
    public GameObject equipIcon;
    public GameObject nextArrow; 
}
