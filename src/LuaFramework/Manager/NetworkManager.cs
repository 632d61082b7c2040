namespace LuaFramework.Manager
{
    public class NetworkManager : AppView
    {
    }
}
