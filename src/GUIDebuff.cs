/*
 * Shows one debuff's icon and remembers its id so a list can find the icon again later.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;


/* 
 *  单个buff的显示UI
 */
public class GUIDebuff : MonoBehaviour
{
    public GameObject icon;

    int debuffid;
    GUICardIcon guiIcon;

    public int DebuffId
    {
        get { return debuffid; }
    }

    void Awake()
    {
        guiIcon = icon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
    }

    /// <summary>
    /// If the icon component or the config is missing, nothing is set and DebuffId stays at its
    /// default of 0.
    /// </summary>
    public void Init(ConfDebuff debuff)
    {
        if (guiIcon != null && debuff != null)
        {
            guiIcon.SetVisible(true);
            guiIcon.SetAtlasAndSprite(debuff.icon, false, null);
            debuffid = debuff.id;
        }
    }
}
