/*
 * Holds a GUIMapAvatar; Init must run before uiMapAvatar is read. Hide and ShowMapAvatar switch
 * this object's active state off and on.
 */
using UnityEngine;

using Dravonix;
using Dravonix.Unity;

public class GUIRender3DToTexture : MonoBehaviour {
    [HasComponent(typeof(GUIMapAvatar))]
    public GameObject mapAvatar;
    [System.NonSerialized]
    public GUIMapAvatar uiMapAvatar;
    private bool started = false;

    public void Init() {
        uiMapAvatar = mapAvatar.GetComponentEx<GUIMapAvatar>(ErrorBehaviour.LogError);
    }

    public void Hide() {
        this.SetActiveEx(false);
    }

    public void ShowMapAvatar() {
        this.SetActiveEx(true);
    }
}
