/*
 * Loads the play scene's assets before showing its UI. Start runs a coroutine that requests the
 * effect bundle, then the sound bundle, then the bundle named by the player's current gate. It
 * yields one frame at a time until ContainAB reports each bundle, and posts loading progress of
 * 0.7, 0.8 and 0.85 after each one. The section data is then built from the gate bundle and
 * UI_Section is shown.
 */
using System.Collections;
using UnityEngine;

using AssetBundles;
using LuaFramework;
using LuaFramework.Manager;
using Slots;
using DG.Tweening;
using Data;

public class ScenePlay : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
         StartCoroutine(LoadRes());
    }
    
    IEnumerator LoadRes()
    {
        AssetBundleManager.Instance.LoadAB("pkg_effect_scene");
        // Polls every frame with no time limit, so the coroutine waits for as long as the bundle
        // is absent.
        do
        {
            yield return null;
        } while (!AssetBundleManager.Instance.ContainAB("pkg_effect_scene"));
        AppFacade.Instance.SendMessageCommand("UpdateLoadPercent", 0.7f);



        AssetBundleManager.Instance.LoadAB("pkg_sound_scene");
        do
        {
            yield return null;
        } while (!AssetBundleManager.Instance.ContainAB("pkg_sound_scene"));
        AppFacade.Instance.SendMessageCommand("UpdateLoadPercent", 0.8f);


        // Needs the player's current gate item to be set; the same bundle name is the key later
        // passed to InitSection.
        string abName = PlayerInfoManager.Instance.PlayerInfo._gateInfo._curGateItem._baseInfo.res.assetBundle;
        AssetBundleManager.Instance.LoadAB(abName);
        do
        {
            yield return null;
        } while (!AssetBundleManager.Instance.ContainAB(abName));
        AppFacade.Instance.SendMessageCommand("UpdateLoadPercent", 0.85f);



        DataManager.Instance.InitSection(abName);
        UIManager.Instance.ShowUIOld("UI_Section", UIDepthType.Default);

    }
}
