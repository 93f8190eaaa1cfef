/*
 * Holds references to one dungeon icon's card, background, title, stars and effect objects on a
 * region map.
 */
using Dravonix;
using UnityEngine;

public class GUIRegionMapIcon : MonoBehaviour {
    public GameObject cardRoot;
    public GUICardIcon icon;
    public UISprite background;
    public UILabel title;
    public GameObject[] stars;
    public GameObject[] starBackgrounds;
    public GameObject newEffect;
    public GameObject activityEffect;
}
