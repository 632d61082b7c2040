/*
 * Holds one flag, hidden from the Inspector, that subclasses set when their loading ends.
 */
using UnityEngine;

public class AutoLoadBase : MonoBehaviour
{
    [HideInInspector]
    public bool mIsLoadFinish;
}
