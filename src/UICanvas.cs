using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A surface that long lists draw into (IncrementalDrawVerticalGrid): DrawGameObject stamps a copy of
/// the object, as it is at that moment, under the canvas at the object's local position, so one bound
/// prototype can show every row. Stamps stay until Clear. The stamps of one Begin/EndDraw pass appear
/// together at EndDraw.
/// </summary>
public class UICanvas : MonoBehaviour
{
    readonly List<GameObject> stamps = new List<GameObject>();
    readonly List<GameObject> pending = new List<GameObject>();

    public void Clear()
    {
        foreach (GameObject stamp in stamps)
        {
            if (stamp != null) Destroy(stamp);
        }
        foreach (GameObject stamp in pending)
        {
            if (stamp != null) Destroy(stamp);
        }
        stamps.Clear();
        pending.Clear();
    }

    public void BeginIncrementalDraw()
    {
        pending.Clear();
    }

    public void DrawGameObject(GameObject obj)
    {
        GameObject stamp = (GameObject)Instantiate(obj);
        stamp.SetActive(false);
        Transform t = stamp.transform;
        t.parent = transform;
        t.localPosition = obj.transform.localPosition;
        t.localRotation = obj.transform.localRotation;
        t.localScale = obj.transform.localScale;
        stamp.layer = gameObject.layer;
        pending.Add(stamp);
    }

    public void EndDraw()
    {
        foreach (GameObject stamp in pending)
        {
            stamp.SetActive(true);
            stamps.Add(stamp);
        }
        pending.Clear();
    }
}
