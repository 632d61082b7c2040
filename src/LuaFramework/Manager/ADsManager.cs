/*
 * Empty manager view with no behaviour of its own.
 */
namespace LuaFramework.Manager
{
    public class ADsManager : AppView
    {
    }
}
