namespace LuaFramework.Manager
{
    /// <summary>
    /// The game's side of the native platform bridge (app version, alerts).
    /// </summary>
    public class ApiManager : AppView
    {
        /// <summary>
        /// The installed app's version code.
        /// </summary>
        public int GetVersionCode()
        {
            return NativeBridge.GetVersionCode();
        }

        /// <summary>
        /// Shows a native alert described by a NewVersionNotice in JSON.
        /// </summary>
        public void Alert(string json)
        {
            NativeBridge.Alert(json);
        }
    }
}
