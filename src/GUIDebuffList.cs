/*
 * Keeps a vertical stack of pooled debuff icons matched to the debuffs a unit carries. Icons come
 * from a pool built on the prototype in Awake. Each icon is parented under this object and placed
 * by its list index, so the list order is also the on-screen order. Removing an icon shifts the
 * later ones down to close the gap.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

/*
 *  buff列表显示
 */
public class GUIDebuffList : MonoBehaviour
{
    //iconpool
    public GameObject debuffProto;
    GameObjectPool iconPool;
    List<GUIDebuff> guiDebuffList = new List<GUIDebuff>();

    const float ICON_WIDTH = 42;

    void Awake()
    {
        if (debuffProto != null)
        {
            iconPool = new GameObjectPool(debuffProto);
        }
    }

    public void ClearAllDebuff()
    {
        foreach (GUIDebuff buff in guiDebuffList)
        {
            iconPool.Dealloc(buff.gameObject);
        }
        guiDebuffList.Clear();

    }

    public void AddDebuff(int id)
    {
        ConfDebuff debuff = Config.Get<ConfDebuff>(id, true);
        // Debuffs without an icon are skipped, so list positions can differ from the order of the
        // given ids.
        if (debuff != null && debuff.HasIcon)
        {
            guiDebuffList.Add(CreateGUIDebuffAt(debuff, guiDebuffList.Count));
        }
    }

    public void RemoveDebuff(int id)
    {
        foreach (GUIDebuff debuff in guiDebuffList)
        {
            if (debuff.DebuffId == id)
            {
                iconPool.Dealloc(debuff.gameObject);
                guiDebuffList.Remove(debuff);
                break;
            }
        }

        // Re-laying out every remaining icon closes the gap. This also runs when no id matched,
        // which leaves the positions unchanged.
        for (int i = 0; i < guiDebuffList.Count; i++)
        {
            GUIDebuff buff = guiDebuffList[i];
            buff.gameObject.transform.localPosition = CalcDebuffPos(i);
        }
    }

    public void SetDebuffList(List<DataDebuff> debuffs)
    {
        ClearAllDebuff();
        guiDebuffList = new List<GUIDebuff>();
        foreach (DataDebuff debuff in debuffs)
        {
            AddDebuff(debuff.id);
        }
    }

    /// <summary>
    /// Stacks along local Y: index 2 gives (0, 84, 0).
    /// </summary>
    public Vector3 CalcDebuffPos(int index)
    {
        return new Vector3(0, index * ICON_WIDTH, 0);
    }

    GUIDebuff CreateGUIDebuffAt(ConfDebuff confDebuff, int index)
    {
        Global.Assert(iconPool != null);
        GameObject obj = iconPool.Alloc();
        //父节点
        obj.transform.parent = transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localPosition = CalcDebuffPos(index);
        GUIDebuff debuff = obj.GetComponentEx<GUIDebuff>(ErrorBehaviour.LogError);
        debuff.Init(confDebuff);
        return debuff;
    }
}
