/*
 * Describes one injection record for AssetInjection: the slot kind, the target object, an optional
 * field or clip name, and the bundle path of the asset to put there. Each static factory throws on
 * a null target and fills the fields its kind reads.
 */
using System;

using LitJson;
using UnityEngine;

using Dravonix;

[Serializable]
public class AssetInjectionItem
{
    [Serializable]
    public enum Type
    {
        Animation,
        AtlasMaterial,
        MaterialTexture,
        SkinnedMesh,
        UITextureExTexture,
        MeshFilter,
        /// <summary>
        /// Members are stored by value in serialized data, so order matters. Lightmap is pinned to
        /// 6, the value it would also get after MeshFilter at 5.
        /// </summary>
        Lightmap = 6,
    }

    public Type type;
    public UnityEngine.Object target;
    /// <summary>
    /// Its meaning depends on type: the default clip name for Animation, the shader texture
    /// property for MaterialTexture, and textureFar or textureNear for Lightmap. The other kinds
    /// ignore it.
    /// </summary>
    public string fieldName;
    public string bundlePath;

    public AssetInjectionItem() { }

    public static AssetInjectionItem Animation(Animation target, string currentClipName, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        // type is left at its default, Type.Animation (the enum's zero member), so this still
        // yields an animation record.
        return new AssetInjectionItem { target = target, fieldName = currentClipName, bundlePath = bundlePath };
    }

    public static AssetInjectionItem AtlasMaterial(UIAtlas target, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        return new AssetInjectionItem { type = Type.AtlasMaterial, target = target, bundlePath = bundlePath };
    }


    public static AssetInjectionItem MaterialTexture(Material target, string textureName, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        return new AssetInjectionItem { type = Type.MaterialTexture, target = target, fieldName = textureName, bundlePath = bundlePath };
    }

    public static AssetInjectionItem SkinnedMesh(SkinnedMeshRenderer target, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        return new AssetInjectionItem { type = Type.SkinnedMesh, target = target, bundlePath = bundlePath };
    }


    public static AssetInjectionItem MeshFilter(MeshFilter target, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        return new AssetInjectionItem { type = Type.MeshFilter, target = target, bundlePath = bundlePath };
    }

    public static AssetInjectionItem UITextureExTexture(UITextureEx target, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        return new AssetInjectionItem { type = Type.UITextureExTexture, target = target, bundlePath = bundlePath };
    }

    public static AssetInjectionItem Lightmap(Lightmap target, string textureName, string bundlePath)
    {
        if (target == null)
            throw new NullReferenceException();

        return new AssetInjectionItem { type = Type.Lightmap, target = target, fieldName = textureName, bundlePath = bundlePath };
    }
}
