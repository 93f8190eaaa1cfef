/*
 * Writes assets fetched from the BundleLoader singleton into fields of scene or asset targets,
 * following a list of serialized injection records. Inject walks the items in order and passes
 * each to InjectItem. InjectItem casts the stored UnityEngine.Object target to the type its enum
 * value names and calls the matching Inject method. A missing or wrong-typed target or asset only
 * logs a warning, never throws. Outside the animation path a null asset is still written, which
 * clears the field. SceneRoot calls Inject from Awake.
 */
using System;

using LitJson;
using UnityEngine;

using Dravonix;
using Dravonix.Unity;
using S = System;
using IO = System.IO;


[S.Serializable]
public class AssetInjection
{
    /// <summary>
    /// Applied in array order. A null array makes Inject do nothing, but a null element fails in
    /// InjectItem when item.type is read.
    /// </summary>
    public AssetInjectionItem[] items;

    public AssetInjection() { }

    public void Inject()
    {
        if (items != null)
            foreach (AssetInjectionItem item in items)
                InjectItem(item);
    }

    void InjectItem(AssetInjectionItem item)
    {
        // The as-cast turns a target of the wrong type into null, which the called method reports
        // as "target is null or bad type". Every enum member has a case, so only an out-of-range
        // stored value reaches default and is skipped silently.
        switch (item.type)
        {
            case AssetInjectionItem.Type.Animation:
                InjectAnimation(item.target as Animation, item);
                break;

            case AssetInjectionItem.Type.AtlasMaterial:
                InjectAtlasMat(item.target as UIAtlas, item);
                break;

            case AssetInjectionItem.Type.MaterialTexture:
                InjectMaterialTexture(item.target as Material, item);
                break;

            case AssetInjectionItem.Type.SkinnedMesh:
                InjectSkinnedMesh(item.target as SkinnedMeshRenderer, item);
                break;

            case AssetInjectionItem.Type.MeshFilter:
                InjectMeshFilter(item.target as MeshFilter, item);
                break;

            case AssetInjectionItem.Type.UITextureExTexture:
                InjectUITextureExTexture(item.target as UITextureEx, item);
                break;

            case AssetInjectionItem.Type.Lightmap:
                InjectLightmap(item.target as Lightmap, item);
                break;

            default:
                //ignore other type here
                break;

        }
    }

    void InjectAtlasMat(UIAtlas target, AssetInjectionItem item)
    {
        // The asset is looked up before the checks, so one item can log both the target warning
        // and the asset warning.
        Material material = Bean<BundleLoader>.Instance.GetLoadedMainAsset(GetFile(item.bundlePath)) as Material;

        if (target == null)
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);

        if (material == null)
            LogMan.Warning("inject failed on item {0}, asset is null or bad type", item.bundlePath);

        // Whether anything is written depends only on the target, so a null material is still
        // passed in.
        if (target != null)
            target.SetMaterialWithoutMarkedDirty(material);
    }

    void InjectUITextureExTexture(UITextureEx target, AssetInjectionItem item)
    {
        Texture texture = Bean<BundleLoader>.Instance.GetLoadedMainAsset(GetFile(item.bundlePath)) as Texture;

        if (target == null)
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);

        if (texture == null)
            LogMan.Warning("inject failed on item {0}, asset is null or bad type", item.bundlePath);

        if (target != null)
            target.mainTexture = texture;
    }


    void InjectMaterialTexture(Material target, AssetInjectionItem item)
    {
        Texture texture = Bean<BundleLoader>.Instance.GetLoadedMainAsset(GetFile(item.bundlePath)) as Texture;

        if (target == null)
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);

        if (texture == null)
            LogMan.Warning("inject failed on item {0}, asset is null or bad type", item.bundlePath);

        // fieldName names the shader texture property, as set by
        // AssetInjectionItem.MaterialTexture.
        if (target != null)
            target.SetTexture(item.fieldName, texture);
    }

    void InjectSkinnedMesh(SkinnedMeshRenderer target, AssetInjectionItem item)
    {
        Mesh mesh = Bean<BundleLoader>.Instance.GetLoadedMainAsset(GetFile(item.bundlePath)) as Mesh;

        if (target == null)
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);

        if (mesh == null)
            LogMan.Warning("inject failed on item {0}, asset is null or bad type", item.bundlePath);

        if (target != null)
            target.sharedMesh = mesh;
    }

    void InjectMeshFilter(MeshFilter target, AssetInjectionItem item)
    {
        Mesh mesh = Bean<BundleLoader>.Instance.GetLoadedMainAsset(GetFile(item.bundlePath)) as Mesh;

        if (target == null)
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);

        if (mesh == null)
            LogMan.Warning("inject failed on item {0}, asset is null or bad type", item.bundlePath);

        if (target != null)
            target.sharedMesh = mesh;
    }
    void InjectAnimation(Animation target, AssetInjectionItem item)
    {
        if (target == null)
        {
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);
            return;
        }

        // The default clip is cleared first. It is set again only when a loaded clip's name equals
        // fieldName, so with no match or an empty fieldName the Animation has no default clip.
        target.clip = null;

        // Every asset loaded for the bundle is scanned, not just the main asset, so one bundle can
        // supply several clips. Non-clip assets are logged and skipped.
        foreach (var asset in Bean<BundleLoader>.Instance.GetLoadedAssets(GetFile(item.bundlePath)))
        {
            var clip = asset as AnimationClip;

            if (clip == null)
                LogBundleCastWarning<AnimationClip>("inject failed on one of the asset", item, asset);

            if (clip != null)
            {
                target.AddClip(clip, clip.name);

                if (!string.IsNullOrEmpty(item.fieldName) && item.fieldName == clip.name)
                    target.clip = clip;
            }
        }
    }
    void InjectLightmap(Lightmap target, AssetInjectionItem item)
    {
        Texture2D texture = Bean<BundleLoader>.Instance.GetLoadedMainAsset(GetFile(item.bundlePath)) as Texture2D;

        if (target == null)
            LogMan.Warning("inject failed on item {0}, target is null or bad type", item.bundlePath);

        if (texture == null)
            LogMan.Warning("inject failed on item {0}, asset is null or bad type", item.bundlePath);

        if (null != target)
        {
            // fieldName picks the lightmap slot. Any other value, null included, assigns nothing
            // and logs nothing.
            if (item.fieldName == "textureFar")
                target.textureFar = texture;
            else if (item.fieldName == "textureNear")
                target.textureNear = texture;
        }
    }

    /// <summary>
    /// The stored bundlePath is converted to the key given to BundleLoader, but warnings print the
    /// raw bundlePath.
    /// </summary>
    private static string GetFile(string path) { return BundlePath.GetResourcePath(path); }
    /// <summary>
    /// A null asset and a wrong-typed asset get different messages. An asset that already is a T
    /// logs nothing.
    /// </summary>
    private static void LogBundleCastWarning<T>(string info, AssetInjectionItem item, UnityEngine.Object asset) where T : class
    {
        if (asset == null)
            LogMan.Warning("{0}, {1}, asset is null", info, item.bundlePath);
        else if (asset as T == null)
            LogMan.Warning("{0}, {1}, want {2}, found {3}", info, item.bundlePath, typeof(T), asset.GetType());
    }

}
