/*
 * Acts as the coroutine host for Co. On Awake it registers itself and notifies UISceneMan; on
 * OnDestroy it unregisters and runs every callback added through AddOnDestroyCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GUICoroutineHost : MonoBehaviour, Dravonix.Unity.Co.ICoroutineHost
{
    /// <summary>
    /// A set, so a delegate added twice is stored and run once, in no defined order.
    /// </summary>
    readonly HashSet<Action> onDestroyCoroutines = new HashSet<Action>();

    protected virtual void Awake()
    {
        Dravonix.Unity.Co.SetCoroutineHost(this);
        Dravonix.Bean<Dravonix.Unity.UISceneMan>.Instance.OnCoroutineHostSceneLoaded();
    }

    protected virtual void OnDestroy()
    {
        Dravonix.Unity.Co.ClearCoroutineHost(this);

        foreach (var action in onDestroyCoroutines)
        {
            action();
        }
    }

    public void AddOnDestroyCallback(Action a)
    {
        if (a != null)
        {
            onDestroyCoroutines.Add(a);
        }
    }

    public void RemoveOnDestroyCallback(Action a)
    {
        if (a != null)
        {
            onDestroyCoroutines.Remove(a);
        }
    }


    Coroutine Dravonix.Unity.Co.ICoroutineHost.StartCoroutine(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }
}
