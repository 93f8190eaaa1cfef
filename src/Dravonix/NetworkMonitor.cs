namespace Dravonix
{
    /// <summary>
    /// The socket link state only. Connected does not imply authenticated.
    /// </summary>
    public enum LinkState
    {
        NotConnected,   //还没连上

        Connected       //连上,可能还没有经过身份验证
    }

    public interface INetworkAdapterInfo
    {
        /// <summary>
        /// Whether the network can currently be reached.
        /// </summary>
        bool IsReachable();
    }
}
