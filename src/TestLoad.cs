/*
 * Debug harness driven by OnGUI buttons. Load starts a coroutine that asks AssetBundleManager for
 * the UI_Vip prefab in the pkg_ui bundle, waits for it, instantiates it and logs the time taken.
 * The other four buttons log Util.ConvertToUnitFormat on sample numbers, each with 1 as the second
 * argument.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using LuaFramework;

public class TestLoad : MonoBehaviour {
    void OnGUI()
    {
        if (GUI.Button(new Rect(0f, 0f, 100, 50), "Load"))
        {
            StartCoroutine(Load());
        }

        if (GUI.Button(new Rect(0f, 60f, 100, 50), "1222"))
        {
            Debug.Log(Util.ConvertToUnitFormat(1222, 1));
        }

        if (GUI.Button(new Rect(0f, 120f, 100, 50), "1222999"))
        {
            Debug.Log(Util.ConvertToUnitFormat(1222999, 1));
        }

        if (GUI.Button(new Rect(0f, 180f, 100, 50), "2999333999"))
        {
            // Passed as a float literal because 2999333999 is larger than int.MaxValue.
            Debug.Log(Util.ConvertToUnitFormat(2999333999f, 1));
        }

        if (GUI.Button(new Rect(0f, 240f, 100, 50), "123"))
        {
            Debug.Log(Util.ConvertToUnitFormat(123, 1));
        }
    }

    IEnumerator Load()
    {
        float startTime = Time.realtimeSinceStartup;
        AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync("pkg_ui", "UI_Vip", typeof(GameObject));
        // A null request ends the coroutine at once, so no timing line is logged in that case.
        if (request == null)
        {
            yield break;
        }
        // Yielding the nested coroutine suspends Load until the load operation finishes.
        yield return StartCoroutine(request);
        GameObject prefab = request.GetAsset<GameObject>();
        
        if (prefab != null)
        {
            Instantiate(prefab);
        }

        // realtimeSinceStartup ignores Time.timeScale, so the measured load time is wall-clock
        // time.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        Debug.Log("UI_Vip" + (prefab == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
    }
}
