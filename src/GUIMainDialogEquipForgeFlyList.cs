/*
 * Spawns flying material icons for the equipment forge dialog: a coroutine clears old icons,
 * clones the prototype under the container once per material unit, places each clone by status
 * number and group index, and starts each clone's own flight coroutine toward a shared point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIMainDialogEquipForgeFlyList : MonoBehaviour {
    [HasComponent(typeof(GUIMainDialogEquipForgeFly))]
    public GameObject protoFly;
    public GameObject listContainer;

    private List<GUIMainDialogEquipForgeFly> flyIconList = new List<GUIMainDialogEquipForgeFly>();

    /// <summary>
    /// Waits a frame before clearing and spawning. On reaching a sixth group it ends at once and
    /// skips the final wait, so at most five groups spawn icons.
    /// </summary>
    public IEnumerator ShowForgeMaterialsFlyAnim(int statusNum, List<GUIMainDialogEquipForge.FlyGroup> flyGroups)
    {
        yield return null;
        ClearMaterialsFlyListList();

        int index = 0;
        // Every icon flies to the same container-local point, 150 units above centre.
        Vector3 targetPos = new Vector3(0f, 150f, 0f);
        foreach (var group in flyGroups)
        {
            if (index > 4)
                yield break;
            for (int i = 0; i < group.count; i++)
            {
                GameObject go = Instantiate(protoFly, Vector3.zero, Quaternion.identity) as GameObject;
                go.transform.parent = listContainer.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = GetStartPos(statusNum, index);
                go.transform.localRotation = Quaternion.identity;
                GUIMainDialogEquipForgeFly flyIcon = go.GetComponent<GUIMainDialogEquipForgeFly>();
                // i is the icon's place within its group; the flight runs through Co and is not
                // awaited here.
                Co.Start(flyIcon.ShowMaterialFlyAnim(i, group.item, targetPos));
                flyIconList.Add(flyIcon);
            }
            index++;
        }

        yield return new WaitForSeconds(0.9f);
    }

    /// <summary>
    /// Sets only x. For example, status 3 with index 1 gives (-55, 0, 0). Status 2 puts any index
    /// but 0 or 2 at the centre, and other unmatched pairs give zero.
    /// </summary>
    private Vector3 GetStartPos(int statusNum, int index)
    {
        Vector3 resPos = Vector3.zero;
        if (statusNum == 1)
        {
            if (index == 0)
            {
                resPos.x = -75f;
            }
            else if (index == 1)
            {
                resPos.x = 75f;
            }
        }
        else if(statusNum == 2)
        {
            if (index == 0)
            {
                resPos.x = -130f;
            }
            else if (index == 2)
            {
                resPos.x = 130f;
            }
            else
            {
                resPos.x = 0f;
            }
        }
        else if (statusNum == 3)
        {
            if (index == 0)
            {
                resPos.x = -165f;
            }
            else if (index == 1)
            {
                resPos.x = -55f;
            }
            else if (index == 2)
            {
                resPos.x = 55f;
            }
            else if (index == 3)
            {
                resPos.x = 165f;
            }
        }                

        return resPos;
    }

    /// <summary>
    /// Empties the container, destroys each tracked component and starts a fresh list, so each run
    /// begins empty.
    /// </summary>
    private void ClearMaterialsFlyListList()
    {
        GameObjectUtil.ClearAllChild(listContainer);
        foreach (var item in flyIconList)
        {
            Destroy(item);
        }
        flyIconList = new List<GUIMainDialogEquipForgeFly>();
    }
}
