/*
 * Holds one int and one string that other code can store on this object.
 */
using UnityEngine;

public class LuaScriptsData : MonoBehaviour {

    public int IntData
    {
        get;
        set;
    }

    public string StringData
    {
        get;
        set;
    }
}
