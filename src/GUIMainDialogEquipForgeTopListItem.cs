/*
 * Shows one forge item icon in a top row, with an arrow after each item but the last and a choose
 * flag on the last, and passes its item id to a callback on click.
 */
using UnityEngine;
using System;
using Dravonix;
using Dravonix.Unity;

public class GUIMainDialogEquipForgeTopListItem : MonoBehaviour {
    [HasComponent(typeof(GUICardItemNormal))]
    public GameObject item;
    public GameObject arrow;
    public GameObject chooseFlag;

    private Action<int> ClickItem;
    private GUICardItemNormal uiIcon;

    private bool isStarted = false;
    private int itemid;

    public void DataUpdate(ConfItem conf, bool isLast,Action<int> clickItem)
    {
        Start();
        itemid = conf.itemid;
        ClickItem = clickItem;

        uiIcon.SetIcon(conf.ToDisplayIconEx());
        arrow.SetActiveEx(!isLast);
        chooseFlag.SetActiveEx(isLast);
    }

    /// <summary>
    /// The isStarted guard lets DataUpdate and OnClick call this before Unity does, so the icon
    /// component is cached only once.
    /// </summary>
    private void Start()
    {
        if (isStarted)
        {
            return;
        }
        isStarted = true;

        uiIcon = item.GetComponentEx<GUICardItemNormal>();
    }

    public void OnClick()
    {
        Start();
        if (ClickItem != null)
        {
            ClickItem(itemid);
        }
    }
}
