/*
 * Serialized holder pairing a bundle's main asset with its injection records.
 */
using System;

using UnityEngine;

using Dravonix;

using S = System;
using IO = System.IO;

public class MainBundleContent : ScriptableObject
{
    public AssetInjection injection;
    public UnityEngine.Object asset;
}
