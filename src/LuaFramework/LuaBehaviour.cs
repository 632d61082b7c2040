using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Hands a UI object's Awake, Start and OnDestroy to the Lua functions named after the object,
    /// such as UI_Center.Awake(gameObject), where a script defines them.
    /// </summary>
    public class LuaBehaviour : MonoBehaviour
    {
        void Awake()
        {
            Util.CallMethod(name, "Awake", gameObject);
        }

        void Start()
        {
            Util.CallMethod(name, "Start");
        }

        void OnDestroy()
        {
            Util.CallMethod(name, "OnDestroy");
        }
    }
}
