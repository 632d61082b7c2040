/*
 * Runs one spin of the scene's reels. InitWheelData loads the current gate's scene prefab and
 * collects its WheelEntry reels and BonusEntry. StartRoll then sets up and runs every reel from
 * RecordMgr and DataMgr, and two coroutines follow. RollBack waits until all reels report their
 * round over, stops the spin sounds and starts the offsets; OffsetBack waits until every offset is
 * over, ends the effects and calls the StartRoll callback once. The callback is a single field, so
 * a new StartRoll before the last one finishes replaces it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaFramework.Manager;
using UnityEngine;
using AssetBundles;


public class WheelManager : AppView
{
    private Action callback;
    private Action bonusCallback;
    /// <summary>
    /// Replaced on each load. While it is empty, IsOver and IsOffset are true, so a StartRoll made
    /// before loading runs its callback straight away.
    /// </summary>
    private List<WheelEntry> wheelList = new List<WheelEntry>();
    private BonusEntry bonusEntry;
    public void StopRoll()
    {
        foreach (WheelEntry item in wheelList)
        {
            item.Stop();
        }

        // During free spins this stops no sound; otherwise it stops every run-wheel sound of the
        // section and the machine sound.
        if (RecordMgr.IsCurrFreespin)
        {
        }
        else
        {
            for (int i = 0; i < DataMgr.GetSection().runWheelMusic.Count; i++)
            {
                MusicMgr.StopSoundEffect(DataMgr.GetSection().runWheelMusic[i], false);
            }
            MusicMgr.StopSoundEffect("pkg_sound_scene/runwheel_machine", false);
        }
    }

    public void StartRoll(Action func)
    {
        callback = func;

        if (RecordMgr.IsCurrFreespin)
        {
            // With isBeginOff, the free-spin run sound starts after WaitRunMusic's one-second
            // delay instead of at once.
            if (DataMgr.GetSection().isBeginOff)
            {
                StartCoroutine(WaitRunMusic());
            }
            else
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/respin_freespin_run");
            }           
        }
        else
        {
            MusicMgr.PlaySoundEffect(DataMgr.GetRunWheelMusic());
            MusicMgr.PlaySoundEffect("pkg_sound_scene/runwheel_machine");
        }


        foreach (WheelEntry item in wheelList)
        {
            /////////////////////////////////////
            //base param
            /////////////////////////////////////
            item.IsLock = RecordMgr.IsCurrLockWheel(item.ID); //锁定
            item.IsCombo = RecordMgr.IsComboWheel(item.ID); //Combo
            item.IsOffset = RecordMgr.IsWheelOffset(item.ID); //是否偏移
            item.IsNextLockRound = RecordMgr.IsNextLockWheel(item.ID); //下一轮是否锁定
            // Roll times are indexed by wheel ID, so GetRollTime needs an entry for every reel ID
            // in the scene.
            item.LastTime = DataMgr.GetRollTime()[item.ID];
            item.IsBeginRollSpring = RecordMgr.IsCurrUnLockWheel(item.ID); //开盘时结果强度
            item.OffsetType = RecordMgr.GetOffsetType(); //首轮Offset类型
            item.IsOffsetSpring = true; //偏转轮是否有回弹
            item.IsOffsetDirection = RecordMgr.GetOffsetDirection(item.ID);//偏转方向是否向上
            item.TargetRollAngle = RecordMgr.GetAngleBeforeOffset(item.ID); //偏转转动余量
            item.ComboTime = RecordMgr.GetComboTime(item.ID);
            item.ComboLevel = RecordMgr.GetComboLevel(item.ID);
            item.IsOffsetSpringStrong = RecordMgr.GetOffsetSpringStrong();

            // Each reel gets fresh lists, filled by CalculateBrightItem, so no two reels share a
            // list.
            List<int> brightList = new List<int>();
            List<int> rewardList = new List<int>();
            RecordMgr.CalculateBrightItem(ref rewardList, ref brightList, item.ID);
            item.RewardList = rewardList;
            item.BrightList = brightList;

            // Only free spins use the recorded per-reel delay and roll type; normal spins start
            // every reel at once with NORMAL.
            if (RecordMgr.IsCurrFreespin)
            {
                item.DelayTime = RecordMgr.GetRollWheel(item.ID).delayTime; //转动延迟
                item.MRollType = RecordMgr.GetRollWheel(item.ID).rollType; //触发类型
            }
            else
            {
                item.DelayTime = 0f;
                item.MRollType = Data.RollType.NORMAL;
            }

            /////////////////////////////////////
            //效果param
            /////////////////////////////////////
            item.IsRollOverJump = item.MRollType == Data.RollType.NORMAL ? true : false;
            item.IsEffectNextLittle = RecordMgr.IsLittleWin;
            item.IsEffectNextBigWin = RecordMgr.IsBigWin;
            // A reel shows the lock effect when it is locked this spin or, in free spins, when its
            // roll type is MOVE; the next-lock flag below follows the same rule for the next spin.
            item.IsEffectLock = RecordMgr.IsCurrLockWheel(item.ID) || (item.MRollType == Data.RollType.MOVE && RecordMgr.IsCurrFreespin);
            item.IsEffectFreespin = RecordMgr.IsCurrFreespin == true && DataMgr.GetSection().isFreespin == true;
            item.IsEffectNextFreespin = RecordMgr.IsNextFreespin == true && DataMgr.GetSection().isFreespin == true;
            item.IsEffectNextLock = RecordMgr.IsNextLockWheel(item.ID) || (item.MRollType == Data.RollType.MOVE && RecordMgr.IsNextFreespin);
            item.Run();
        }
        // Started after every reel's Run, so IsOver is first checked once all reels have begun.
        StartCoroutine(RollBack());
    }

    /// <summary>
    /// Rolls the scene's bonus dish onto the recorded bonus; func is called once when it lands.
    /// </summary>
    public void StartBonusRoll(Action func)
    {
        bonusCallback = func;
        // bonusCallback is cleared after use, so further landing notices from PlayScroll do
        // nothing until StartBonusRoll sets a new one.
        bonusEntry.PlayScroll(delegate(Data.Bonus bonus)
        {
            if (bonusCallback != null)
            {
                bonusCallback();
                bonusCallback = null;
            }
        });
    }

    private IEnumerator WaitRunMusic()
    {
        yield return new WaitForSeconds(1.0f);
        MusicMgr.PlaySoundEffect("pkg_sound_scene/respin_freespin_run");
    }

    private IEnumerator RollBack()
    {
        // Polls once per frame at the end of the frame; a reel that never reports its round over
        // keeps the coroutine waiting.
        while (!IsOver)
        {
            yield return new WaitForEndOfFrame();
        }

        if (RecordMgr.IsCurrFreespin)
        {
            MusicMgr.StopSoundEffect("pkg_sound_scene/respin_freespin_run", true);
        }
        else
        {
            for (int i = 0; i < DataMgr.GetSection().runWheelMusic.Count; i++)
            {
                MusicMgr.StopSoundEffect(DataMgr.GetSection().runWheelMusic[i], false);
            }
            MusicMgr.StopSoundEffect("pkg_sound_scene/runwheel_machine", false);
        }

        foreach (WheelEntry item in wheelList)
        {
            // Offsets start only after all reels have stopped, so every reel begins its offset in
            // the same frame.
            item.BeginOffsetAndSpringBeforeEffect();
            item.RunOffset();
        }
        StartCoroutine(OffsetBack());
    }

    private IEnumerator OffsetBack()
    {
        while (!IsOffset)
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (WheelEntry item in wheelList)
        {
            item.EndOffsetEffect();
        }

        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    public bool IsOver
    {
        get
        {
            bool over = true;
            foreach (WheelEntry item in wheelList)
            {
                over = over && item.IsRoundOver;
            }
            return over;
        }
    }

    private bool IsOffset
    {
        get
        {
            bool over = true;
            foreach (WheelEntry item in wheelList)
            {
                over = over && item.IsOffsetOver;
            }
            return over;
        }
    }

    public float AnglePerSymbol(int mId)
    {
        // Example: a reel of 12 symbols gives 30 degrees per symbol; a reel with no symbols gives
        // 0 instead of dividing by zero.
        int count = DataMgr.GetSection().wheels.wheelList[mId].symbolList.Count;
        if (count > 0)
        {
            return 360.0f / count;
        }
        return 0f;
    }

    public float GetAngleByIndex(int index, int mId)
    {
        // Negative so that higher indices turn the other way, then shifted by the section's
        // offset. Example: index 3 on a 12-symbol reel with offset 15 gives -3 × 30 + 15 = -75
        // degrees.
        return (-index) * AnglePerSymbol(mId) + DataMgr.GetSection().offset;
    }

    private IEnumerator LoadRes(Transform lt, Transform rb, Action afterDel)
    {
        // The bundle comes from the current gate's resource info, and the prefab name comes from
        // the current section.
        string abName = PlayerInfoManager.Instance.PlayerInfo._gateInfo._curGateItem._baseInfo.res.assetBundle;
        
        AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync(abName, DataMgr.GetSection().scenePrefab, typeof(GameObject));
        // Without a request the coroutine ends early: no reels are collected, afterDel is not
        // called and no load progress is sent.
        if (request == null) yield break;
        yield return StartCoroutine(request);

        GameObject obj = GameObject.Instantiate(request.GetAsset<GameObject>());
        obj.transform.localScale = Vector3.one;
        obj.transform.position = Vector3.zero;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.SetActive(true);
        // Cleared before filling, so a second load replaces the reels instead of adding to them.
        wheelList.Clear();
        wheelList.AddRange(obj.GetComponentsInChildren<WheelEntry>());
        bonusEntry = obj.GetComponentInChildren<BonusEntry>();

        foreach (WheelEntry item in wheelList)
        {
            item.InitData();
        }

        WheelMarginEntry[] arrWheelMargin = obj.GetComponentsInChildren<WheelMarginEntry>();

        foreach (var item in arrWheelMargin)
        {
            item.InitData();
        }

        // One frame passes after the reels and margins initialize before the viewport is tied to
        // the GUI camera and the corners lt and rb.
        yield return null;
        UIViewport viewport = obj.GetComponentInChildren<UIViewport>();
        GameObject uigo = GameObject.FindGameObjectWithTag(DataMgr.GetEffect().prefabName.guiCamera);
        if (viewport != null && uigo != null)
        {
            viewport.sourceCamera = uigo.GetComponent<Camera>();
            viewport.topLeft = lt;
            viewport.bottomRight = rb;
        }

        if (afterDel != null)
        {
            afterDel();
        }

        yield return null;

        // Sent only after afterDel and one further frame, reporting the load as complete with the
        // value 1.
        AppFacade.Instance.SendMessageCommand("UpdateLoadPercent", 1);
    }

    public void InitWheelData(Transform lt, Transform br, Action afterDel)
    {
        StartCoroutine(LoadRes(lt, br, afterDel));
    }

    /// <summary>
    /// 资源加载
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetName"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public T LoadAsset<T>(string assetName, Type type) where T : UnityEngine.Object
    {
        // Returns null while no gate is selected; otherwise does a blocking load from that gate's
        // bundle.
        if (PlayerInfoManager.Instance.PlayerInfo._gateInfo._curGateItem == null)
        {
            return null;
        }
        string abName = PlayerInfoManager.Instance.PlayerInfo._gateInfo._curGateItem._baseInfo.res.assetBundle;
        return AssetBundleManager.Instance.LoadAssetSync<T>(abName, assetName, type);
    }

    public T LoadEffect<T>(string assetName, Type type) where T : UnityEngine.Object
    {
        // Effects come from the fixed pkg_effect_scene bundle, whatever gate is current.
        return AssetBundleManager.Instance.LoadAssetSync<T>("pkg_effect_scene", assetName, type);
    }

}
