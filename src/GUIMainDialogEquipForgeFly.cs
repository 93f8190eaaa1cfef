/*
 * Animates one material icon flying to a target point. Each icon waits for a delay set by its
 * index, so a group of icons leaves in sequence rather than all at once.
 */
using System.Collections;
using Dravonix.Unity;
using UnityEngine;

public class GUIMainDialogEquipForgeFly : MonoBehaviour
{
    public GUICardItemNormal icon;

    /// <summary>
    /// Shows item on this object's icon and flies it from its current local position to targetPos,
    /// through the midpoint at the target's z.
    /// </summary>
    public IEnumerator ShowMaterialFlyAnim(int index, Dravonix.ConfItem item, Vector3 targetPos)
    {
        try
        {
            // Staggers the icons: index 3 waits 0.3 seconds before it appears.
            yield return new WaitForSeconds(0.1f*index);
            base.gameObject.SetActiveEx(true);
            icon.SetIcon(
                Dravonix.Unity.IconUtils.ToDisplayIconEx(item));
            Vector3 startPos = base.transform.localPosition;
            yield return Dravonix.Unity.AnimationController.Transform.LineFly(base.gameObject, startPos, 1, new Vector3((startPos.x+targetPos.x)/2, (startPos.y+targetPos.y)/2, targetPos.z), targetPos, 0, 0.7f);
        }
        finally
        {
            
        }
    }
}
