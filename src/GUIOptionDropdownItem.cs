/*
 * List entry that shows a TextListMenuItem's Title in the first UILabel found among its children.
 * DataUpdate calls Start itself so the label is found even before Unity runs Start. Data of any
 * other type clears the item but leaves the old text in place.
 */
using UnityEngine;
using Dravonix.Unity;

// 下拉列表的列表项目
public class GUIOptionDropdownItem : UIListItem {
    // 列表项目显示的Label
    private UILabel uiLabel;
    private bool started;
    // 列表项目数据
    private TextListMenuItem item;

    public void Start() {
        if (started) { return; }
        started = true;

        uiLabel = gameObject.GetComponentInChildrenEx<UILabel>();
    }

    // 接受到显示数据
    public override void DataUpdate(object dataItem) {
        Start();
        if (dataItem is TextListMenuItem) {
            item = dataItem as TextListMenuItem;
            uiLabel.text = item.Title;
        } else {
            item = null;
        }
    }
}
