namespace Dravonix
{
    /// <summary>
    /// The session state: connected, then identity checked, then online.
    /// </summary>
    public enum NetworkState
    {
        NotConnected,
        ConnectAndCheckIndentity,
        Online,
    }
}
