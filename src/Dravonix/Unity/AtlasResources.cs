namespace Dravonix.Unity
{
    /// <summary>
    /// Icon atlases by name. Each atlas is the prefab bundle of that name (BundlePath.GetByName),
    /// marked for the IconAtlas reason and loaded through ResourceMan, so BundleLoader holds it
    /// until the next scene switch releases the reason; asking again returns the loaded one.
    /// </summary>
    public class AtlasResources : Bean<AtlasResources>
    {
        /// <summary>
        /// Null when the bundle is missing or holds no UIAtlas.
        /// </summary>
        public UIAtlas LoadOrGetAtlas(string atlasName)
        {
            string file = BundlePath.GetByName(atlasName);
            var resourceMan = Bean<ResourceMan>.Instance;
            var loader = Bean<BundleLoader>.Instance;
            resourceMan.MarkAllocMainAndDependent(file, ResourceMan.Reason.IconAtlas);
            if (!loader.IsLoaded(file))
            {
                resourceMan.LoadAndUnload();
            }
            return loader.GetLoadedMainAsset<UIAtlas>(file);
        }
    }
}
