namespace Dravonix.Unity
{
    /**
     * Platform: Define the current platform
     */
    public enum Platform
    {
        Unknown = 0,
        StandaloneWindows,
        iPhone,
        Android,
    }
}
