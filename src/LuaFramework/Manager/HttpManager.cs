/*
 * Declares an AppView manager that has no members of its own.
 */
namespace LuaFramework.Manager
{
    public class HttpManager : AppView
    {
    }
}
