/*
 * Sets the text of a child label named label_dungeon, which is looked up on the first assignment
 * and cached in mLabel.
 */
using UnityEngine;

public class GUIListHeaderTop : MonoBehaviour {
    UILabel mLabel;
    public string Text
    {
        set
        {
            if (mLabel == null)
            {
                mLabel = transform.FindChild("label_dungeon").GetComponent<UILabel>();
            }
            if (mLabel != null)
            {
                mLabel.text = value;
            }
        }
    }

}
