/*
 * When the scene starts, opens the UI_Center window and, from its show callback, reports loading
 * progress of 0.9.
 */
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;
using AssetBundles;

public class SceneLobby : MonoBehaviour {

    static System.Action<UIManager.UINode> li;

	// Use this for initialization
	void Start () {
        UIManager.Instance.ShowUIOld("UI_Center", UIDepthType.Default, false, (node) =>
        {
            AppFacade.Instance.SendMessageCommand("UpdateLoadPercent", 0.9f);
        });
    }
}
