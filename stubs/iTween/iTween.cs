// Stand-in for iTween (a tween library, not on these machines): MoveTo and Stop, run over the
// engine's simulated time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    Vector3 mFrom;
    Vector3 mTo;
    float mTime;
    float mElapsed;
    bool mLocal;

    /// <summary>Moves the object to "position" (local when "islocal") over "time" seconds.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Stop(target);
        iTween tween = target.AddComponent<iTween>();
        tween.mLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.mTime = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.mFrom = tween.mLocal ? target.transform.localPosition : target.transform.position;
        tween.mTo = (Vector3)args["position"];
    }

    /// <summary>Stops the object's tweens where they are.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) DestroyImmediate(tween);
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float x = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Vector3 p = mFrom * (1f - x) + mTo * x;
        if (mLocal) transform.localPosition = p;
        else transform.position = p;
        if (x >= 1f) DestroyImmediate(this);
    }
}
