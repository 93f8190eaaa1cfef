/*
 * Applies its injection records once on Awake, then disables itself.
 */
using UnityEngine;

using Dravonix;

using S = System;
using IO = System.IO;

public class SceneRoot : MonoBehaviour
{
    public AssetInjection injection;
    protected void Awake()
    {
        if (injection != null)
            injection.Inject();

        enabled = false;
    }
}
