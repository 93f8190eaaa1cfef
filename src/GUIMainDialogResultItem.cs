/*
 * Holds the sprite and two labels that GUIMainDialogResult fills for one list row.
 */
using UnityEngine;

public class GUIMainDialogResultItem : MonoBehaviour {

    public UISprite icon;
    public UILabel title;
    public UILabel value;
}
