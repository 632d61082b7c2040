namespace LuaFramework.Manager
{
    public class NetworkManager : AppView
    {
        /// <summary>
        /// Whether the connection to the game server is up.
        /// </summary>
        public bool IsConnected { get; private set; }
    }
}
