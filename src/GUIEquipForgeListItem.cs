using Dravonix;
using Dravonix.Unity;
using UIScrollView = Dravonix.Unity.UIScrollView;
using UIButton = Dravonix.Unity.UIOneStateButton;
using UIBase = Dravonix.Unity.UIBase;
using UIDragResize = Dravonix.Unity.UIDragPanel;
using UnityEngine;
using Resources = Dravonix.Unity.AtlasResources;

/// <summary>
/// List row for the forge list: an equipment icon plus an arrow object.
/// </summary>
public class GUIEquipForgeListItem : UIListItem
{
    [HasComponent(typeof(GUICardItemNormal))]
    public GameObject equipIcon;
    public GameObject nextArrow; 
}
