using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global event handlers: an object added here receives every NGUI event (OnClick, OnPress, ...)
/// wherever it happens, through UICamera.genericEventHandler. The last one added is active; removing
/// it hands the events back to the one added before.
/// </summary>
public static class UIEventEnhancer
{
    static readonly List<GameObject> handlers = new List<GameObject>();

    public static void AddGlobalEventHandler(GameObject handler)
    {
        handlers.Remove(handler);
        handlers.Add(handler);
        UICamera.genericEventHandler = handler;
    }

    public static void RemoveGlobalEvenetHandler(GameObject handler)
    {
        handlers.Remove(handler);
        handlers.RemoveAll(h => h == null);
        UICamera.genericEventHandler = handlers.Count > 0 ? handlers[handlers.Count - 1] : null;
    }
}
