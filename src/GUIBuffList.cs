/*
 * Shows a column of buff icons. Init captures the GUIBuff component of the prototype and empties
 * the container. SyncBuffList rebuilds the icons from a buff collection, AddBuff appends single
 * icons, and RemoveBuff deletes one by id and closes the gap. guiBuffList is kept in display
 * order, so each icon's list index is also its slot, and CalcBuffPos turns that slot into a local
 * position. Init has to run first, because CreateGUIBuff only logs a warning and produces no icon
 * while the prototype component is unset.
 */
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
using UIExtension = Dravonix.Unity.UIExtension;

/// <summary>
/// Buff栏
/// </summary>
public class GUIBuffList : MonoBehaviour
{
    private const float BUFF_WIDTH = 55f;
    public GameObject buffProto;
	public GameObject buffFlyNodeProto;
    private GUIBuff uiBuffProto;

    /// <summary>
    /// Icons in top-to-bottom order; the list index is the slot index that CalcBuffPos uses.
    /// </summary>
    private List<GUIBuff> guiBuffList = new List<GUIBuff>();

    /*初始化BuffList*/
    public void Init() 
    {
        uiBuffProto = buffProto.GetComponentEx<GUIBuff>(ErrorBehaviour.LogError);
        GameObjectUtil.ClearAllChild(gameObject);
    }

    public int Count
    {
        get
        {
            return guiBuffList.Count;
        }
    }

    /*整理GUI表现*/
    public void SyncBuffList(IEnumerable<DataBuff> buffList)
    {       
        //清空GUI表示
        GameObjectUtil.ClearAllChild(gameObject);
        // A fresh list replaces the old references, whose GameObjects were just cleared.
        this.guiBuffList = new List<GUIBuff>();
        foreach (DataBuff buff in buffList)
        {
            if (!buff.isPersistent) // 常駐 buff 不予顯示
            {
                AddBuff(buff);
            }
        }
    }
    /*添加Buff*/
    public void AddBuff(DataBuff buff)
    {
        // Buffs without an icon take no slot, so later icons are not pushed down.
        if(!buff.HasIcon)
        {
            return;
        }

        // The current count is the next free slot, so the new icon goes below the existing ones.
        guiBuffList.Add(CreateGUIBuff(buff, guiBuffList.Count));
    }

    /*计算buff在buffList中的位置*/
    public Vector3 CalcBuffPos(int buffIndex)
    {
        // Slots stack downward 55 units apart; slot 2 gives y = -110.
        return new Vector3(0f, -buffIndex*BUFF_WIDTH, 0f);
    }

    private GUIBuff CreateGUIBuff(DataBuff buff, int index)
    {
        if (uiBuffProto == null)
        {
            LogMan.Warning("UiBuffProto is null. Cannot display buff icon.");
            return null;
        }

        GUIBuff guiBuff = Instantiate(uiBuffProto, Vector3.zero,
                                           Quaternion.identity) as GUIBuff;

        // Setting transform.parent keeps the world transform, which changes the local scale;
        // saving and restoring it keeps the prototype's scale inside the container.
        var scale = guiBuff.transform.localScale;
        guiBuff.transform.parent = transform;
        guiBuff.transform.localScale = scale;

        guiBuff.transform.localPosition = CalcBuffPos(index);

        guiBuff.Init(buff);

        return guiBuff;
    }
    //移除一个buff
    public void RemoveBuff(int buffId)
    {
        // Removing while iterating is only allowed because the loop breaks right after. Later
        // icons move up one slot, so no gap stays.
        foreach(GUIBuff guiBuff in guiBuffList)
        {
            if(guiBuff.BuffId == buffId)
            {
               
                Destroy(guiBuff.gameObject);
                guiBuffList.Remove(guiBuff);
                // Positions are recomputed from the list so each remaining icon matches its new
                // index.
                for (int i = 0; i < guiBuffList.Count; i++)
                {
                    if (guiBuffList[i] != null)
                    {
                        guiBuffList[i].transform.localPosition = CalcBuffPos(i);
                    }
                }
                break;
            }
        }
    }
}
