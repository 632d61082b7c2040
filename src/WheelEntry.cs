/*
 * Drives one slot wheel. It spins the object about its local X axis and stops it on
 * TargetRollAngle, sometimes with a bounce, and it can then shift the wheel to an offset angle. At
 * each phase it switches shader flags, item images, light entries, sounds and facade messages to
 * match. A caller sets the public properties, calls Run to start a round, may call Stop early, and
 * calls RunOffset for the offset phase; IsRoundOver and IsOffsetOver report progress. Free
 * spinning advances per frame through the ScrollState machine in Update. Stops, bounces and offset
 * moves play on the single TweenRotation, whose finished handler is cleared and replaced at each
 * step to chain the next one. InitData must run once, after mId is set, to build the item
 * dictionary and find the light entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Data;


/// <summary>
/// Only TweenRotation is enforced here; the TweenPosition and MeshRenderer that Awake also fetches
/// must already be on the object for BeginRollEffect and ShowWheelEffect to work.
/// </summary>
[RequireComponent(typeof(TweenRotation))]
public class WheelEntry : AppView
{
    /// <summary>
    /// Each value picks one combination of the two shader flags set in ShowWheelEffect.
    /// </summary>
    public enum EffectType
    {
        Normal,
        Light,
        MH
    }
    
    
    /// <summary>
    /// Update has a branch for every state except COMBO, so a wheel left in COMBO would do nothing
    /// per frame.
    /// </summary>
    public enum ScrollState
    {
        IDLE,
        SCROLL,
        COMBO,
        Accelate,
        SLOW,
        JUMP,
        OVER = 7,
    }
    
    /// <summary>
    /// Sets the sign of the rotation in UpdateRotate and UpdateSlowRoll; IDLE does not rotate and
    /// instead marks the roll finished.
    /// </summary>
    public enum ScrollDirection
    {
        UP,
        DOWN,
        IDLE,
    }
    
    ScrollState mScrollState;
    ScrollDirection mScrollDir = ScrollDirection.DOWN;
    TweenRotation mTweenRotation;
    TweenPosition mTWeenPos;
    Transform mTransform;
    MeshRenderer mMeshRander;
    Dictionary<int, WheelItem> itemDict = new Dictionary<int, WheelItem>();
    Data.Wheel mWheel;
    WheelLightEntry mLightEntry;
    WheelForeLightEntry mForeLightEntry;

    /// <summary>
    /// End angle of a MOVE offset, and the current overshoot point; OnOffsetFinish rewrites the
    /// start between bounce stages.
    /// </summary>
    float mOffsetEnd;
    float mOffsetStart;
    /// <summary>
    /// Base spin speed in degrees per second, reset to 450 by Run; the speed actually applied is
    /// this value minus mAccelate.
    /// </summary>
    float mRollAngleSpeed;
    /// <summary>
    /// Angle the wheel rests at after a round, written by RollOver or OnFinishFastOffset; the next
    /// round's start bounce and free-spin tween begin from it.
    /// </summary>
    float mRollEndAngle;

    float mStopDurationTime = 0.1f;
    /// <summary>
    /// Latch so the stopping tween starts at most once per round; Run clears it.
    /// </summary>
    bool mIsFinishRoll;
    /// <summary>
    /// Lets the JUMP state act once, even though the state stays JUMP while a spring-back bounce
    /// plays.
    /// </summary>
    bool mIsJumpOver;
    /// <summary>
    /// Starts true so a wheel that has never run reads as finished.
    /// </summary>
    bool mIsRoundOver = true;
    
    /// <summary>
    /// Set by OnFinishOffset, or when the fast-offset timer expires, which is before its settling
    /// bounce completes.
    /// </summary>
    bool mIsOffsetOver;

    bool mIsOffsetAnima;
    bool mIsOffsetJump;
    bool mIsOffsetMoveBack;
    bool mIsFastOffset;
    /// <summary>
    /// Seconds of fast spinning left in a non-MOVE offset; RunOffset resets it to 2.
    /// </summary>
    float mFastOffsetTimer = 2f;
    
    bool mIsSlowRoll;
    /// <summary>
    /// Degrees turned so far in the SLOW state; the DOWN branch ends the slow roll when this is
    /// within 0.1 of mSlowTotalAngle.
    /// </summary>
    float mSlowAngle;
    float mSlowTotalAngle = 360f;

    /// <summary>
    /// Chooses the side of the target for the next bounce and flips after each one. Only Run resets
    /// it, so a bounce series started between rounds begins on whichever side the last series left.
    /// </summary>
    bool mIsDampHit;
    
    /// <summary>
    /// Shared state for one bounce sequence; starting a new DampSpringBack overwrites it, so only
    /// one sequence can be tracked at a time.
    /// </summary>
    float mDampTotal;
    float mDampTarget;
    float mDampStep;
    float mDampStart;
    float mDampDuration;
    float mDampDurationStep;
    int mDampCount;
    System.Action mDampCallBack;

    public bool IsRoundOver
    {
        get { return mIsRoundOver; }
    }

    public bool IsOffsetOver
    {
        get { return mIsOffsetOver; }
    }

    Slots.EffectBase mEffectBase;
    Slots.EffectPool mEffectPool;
    /// <summary>
    /// While true, Stop is ignored. It is set during the start delay, any DampSpringBack sequence
    /// and the free-spin tween.
    /// </summary>
    bool mIsDisturb;
    /// <summary>
    /// Subtracted from mRollAngleSpeed. A negative value speeds the wheel up (at -90 the speed is
    /// 540 degrees per second); a positive value slows it.
    /// </summary>
    float mAccelate;

    RollType mRollType;
    public RollType RollType
    {
        get { return mRollType; }
        set { mRollType = value; }
    }

    /// <summary>
    /// Index that selects this wheel's data, light entries, sounds and message payloads.
    /// </summary>
    public int mId;
    public int ID { get { return mId; } }

    void Awake()
    {
        mTransform = transform;
        mTweenRotation = GetComponent<TweenRotation>();
        mTWeenPos = GetComponent<TweenPosition>();
        mMeshRander = GetComponent<MeshRenderer>();
    }

    bool mIsOffsetSpringStrong;
    public bool IsOffsetSpringStrong
    {
        get { return mIsOffsetSpringStrong; }
        set { mIsOffsetSpringStrong = value; }
    }

    bool mIsEffectNextBigWin;
    public bool IsEffectNextBigWin
    {
        get { return mIsEffectNextBigWin; }
        set { mIsEffectNextBigWin = value; }
    }

    bool mIsEffectNextLittle;
    public bool IsEffectNextLittle
    {
        get { return mIsEffectNextLittle; }
        set { mIsEffectNextLittle = value; }
    }

    bool mIsEffectNextFreespin;
    public bool IsEffectNextFreespin
    {
        get { return mIsEffectNextFreespin; }
        set { mIsEffectNextFreespin = value; }
    }

    bool mIsEffectFreespin;
    public bool IsEffectFreespin
    {
        get { return mIsEffectFreespin; }
        set { mIsEffectFreespin = value; }
    }

    bool mIsEffectLock;
    public bool IsEffectLock
    {
        get { return mIsEffectLock; }
        set { mIsEffectLock = value; }
    }

    bool mIsEffectNextLock;
    public bool IsEffectNextLock
    {
        get { return mIsEffectNextLock; }
        set { mIsEffectNextLock = value; }
    }

    bool mIsLock;
    public bool IsLock
    {
        get { return mIsLock; }
        set { mIsLock = value; }
    }

    ComboLevel mComboLevel;
    public ComboLevel ComboLevel
    {
        get { return mComboLevel; }
        set { mComboLevel = value; }
    }

    bool mIsCombo;
    public bool IsCombo
    {
        get { return mIsCombo; }
        set { mIsCombo = value; }
    }

    float mComboTime;
    public float ComboTime
    {
        get { return mComboTime; }
        set { mComboTime = value; }
    }

    bool mIsOffsetSpring;
    public bool IsOffsetSpring
    {
        get { return mIsOffsetSpring; }
        set { mIsOffsetSpring = value; }
    }

    bool mIsOffset;
    public bool IsOffset
    {
        get { return mIsOffset; }
        set { mIsOffset = value; }
    }

    bool mIsBeginRollSpring;
    public bool IsBeginRollSpring
    {
        get { return mIsBeginRollSpring; }
        set { mIsBeginRollSpring = value; }
    }

    bool mIsRollOverJump;
    public bool IsRollOverJump
    {
        get { return mIsRollOverJump; }
        set { mIsRollOverJump = value; }
    }

    bool mIsNextLockRound;
    public bool IsNextLockRound
    {
        get { return mIsNextLockRound; }
        set { mIsNextLockRound = value; }
    }

    float mDelayTime;
    public float DelayTime
    {
        get { return mDelayTime; }
        set { mDelayTime = value; }
    }

    float mLastTime;
    public float LastTime
    {
        get { return mLastTime; }
        set { mLastTime = value; }
    }

    OffsetType mOffsetType = OffsetType.MOVE;
    public OffsetType OffsetType
    {
        get { return mOffsetType; }
        set { mOffsetType = value; }
    }

    /// <summary>
    /// Reads and writes the same field as RollType.
    /// </summary>
    public RollType MRollType
    {
        get { return mRollType; }
        set { mRollType = value; }
    }

    bool mIsOffsetDirection;
    public bool IsOffsetDirection
    {
        get { return mIsOffsetDirection; }
        set { mIsOffsetDirection = value; }
    }

    /// <summary>
    /// Angle the wheel must come to rest on; StopRollBack, StartCombo and RollOver all snap or
    /// tween to it.
    /// </summary>
    float mTargetRollAngle;
    public float TargetRollAngle
    {
        get { return mTargetRollAngle; }
        set { mTargetRollAngle = value; }
    }

    /// <summary>
    /// Keys into itemDict; ShowItemEffect indexes them without checking, so each must exist there.
    /// </summary>
    List<int> brightList = new List<int>();
    public List<int> BrightList
    {
        get { return brightList; }
        set { brightList = value; }
    }

    List<int> rewardList = new List<int>();
    public List<int> RewardList
    {
        get { return rewardList; }
        set { rewardList = value; }
    }

    /// <summary>
    /// Returns at once for a locked wheel, leaving its round state as it was. Otherwise it resets
    /// every per-round flag and the speed terms before choosing how to start.
    /// </summary>
    public void Run()
    {
        if (mIsLock)
            return;
        mIsJumpOver = false;
        mIsFinishRoll = false;
        mIsRoundOver = false;
        mIsOffsetOver = false;
        mIsOffsetAnima = false;
        mIsOffsetJump = false;

        mIsDampHit = false;
        mIsOffsetMoveBack = false;
        mIsOffsetSpringStrong = true;
		mRollAngleSpeed = 450;
		mAccelate = 0;
		mSlowAngle = 0;
        mIsDisturb = true;
        // On a free spin with a MOVE roll type, the wheel skips spinning and tweens straight from
        // its last angle to the target over 0.6 s. Marking the roll finished keeps Stop and
        // StopRollBack from starting a second stop tween.
        if (RecordMgr.IsCurrFreespin)
        {
            if (mRollType == RollType.MOVE)
            {
                BeginRollEffect();
                mIsFinishRoll = true;
                StartRotOver(mRollEndAngle, TargetRollAngle, 0.6f);
            }
            else
            {
                StartCoroutine(RunCoroutine());
            }
        }
        else
        {
            StartCoroutine(RunCoroutine());
        }
    }

    /// <summary>
    /// Waits DelayTime, which lets several wheels start staggered, then begins spinning, optionally
    /// after a start bounce.
    /// </summary>
    IEnumerator RunCoroutine()
    {
        yield return new WaitForSeconds(DelayTime);
        mIsDisturb = false;
        // With step 0, total 3 and count 5, the bounce amplitudes run 3, 3, 2.9, 2.7, 2.4, 2.0.
        // After the sixth swing the count is -1, so the wheel settles on mRollEndAngle and only
        // then does the callback switch to SCROLL.
        if (mIsBeginRollSpring)
        {
            mDampStart = mRollEndAngle;
            DampSpringBack(mDampStart, 0, 3f, 0.02f, 5, delegate()
            {
                BeginRollEffect();
                mScrollState = ScrollState.SCROLL;
            });
        }
        else
        {
            BeginRollEffect();
            mScrollState = ScrollState.SCROLL;
        }
    }

    /// <summary>
    /// Requests an early stop; it does nothing while a scripted delay, bounce or tween is in
    /// progress.
    /// </summary>
    public void Stop()
    {
        if (mIsDisturb)
            return;


        // Zeroing the remaining time ends the current timed stage on the next frame. In SCROLL
        // that enters Accelate with ComboTime left; in Accelate it calls StartCombo.
        if (IsCombo)
        {
            mLastTime = 0;
        }
        else
        {
            StopRollBack();
        }
    }

    /// <summary>
    /// For MOVE offsets the wheel tweens directly to the new angle. Other types spin fast for
    /// mFastOffsetTimer seconds, optionally after a pre-bounce, and UpdateFastOffset finishes them.
    /// Without an offset the phase is marked over at once.
    /// </summary>
    public void RunOffset()
    {
        if (mIsOffset)
        {
            if (mOffsetType == OffsetType.MOVE)
            {
                StartOffset();
                BeginOffsetAndSpringAfterEffect();
            }
            else
            {
                if (mIsOffsetSpring)
                {
                    mDampStart = mRollEndAngle;
                    // A negative step makes the swings grow: amplitude 1, then 3, 4.9, 6.7 and so
                    // on, for 16 swings until the count drops below zero. The -0.001 time step
                    // shortens only the first swing's follow-up wait, because StartDamp re-enters
                    // without a time step.
                    DampSpringBack(mDampStart, -2, 1f, 0.04f, 15, delegate()
                    {
                        mIsFastOffset = true;
                        BeginOffsetAndSpringAfterEffect();
                        
                    }, -0.001f);                    
                }
                else
                {                    
                    mIsFastOffset = true;
                    BeginOffsetAndSpringAfterEffect();
                }
                // Set after the branch, so a pre-bounce does not eat into the 2 s of fast spin,
                // which starts counting only once mIsFastOffset is set.
                mFastOffsetTimer = 2;
            }
        }
        else
        {
            OnFinishOffset();
        }
    }

    #region effect
    /// <summary>
    /// Sets two material floats, at most one of them to 1: Normal clears both, MH enables only
    /// _openmh, and Light enables only _openlight.
    /// </summary>
    public void ShowWheelEffect(EffectType effectType)
    {
        switch (effectType)
        {
            case EffectType.Normal:
                mMeshRander.material.SetFloat("_openmh", 0);
                mMeshRander.material.SetFloat("_openlight", 0);
                break;
            case EffectType.MH:
                mMeshRander.material.SetFloat("_openmh", 1);
                mMeshRander.material.SetFloat("_openlight", 0);
                break;
            case EffectType.Light:
                mMeshRander.material.SetFloat("_openmh", 0);
                mMeshRander.material.SetFloat("_openlight", 1);
                break;
        }
    }

    /// <summary>
    /// Per-frame state machine for the free-spinning part of a round; tween callbacks move it
    /// between states.
    /// </summary>
    void Update()
    {
        switch (mScrollState)
        {
            case ScrollState.IDLE:
                break;
            case ScrollState.SCROLL:
                // mLastTime is the spin time remaining; the wheel keeps rotating on the frame the
                // time runs out.
                mLastTime -= Time.deltaTime;
                UpdateRotate();
                if (mLastTime < 0)
                {
                    if (IsCombo)
                    {
                        mScrollState = ScrollState.Accelate;
                        // Adding to the small negative leftover, rather than assigning, carries
                        // the overshoot into the acceleration stage.
                        mLastTime += ComboTime;
                        BeginComboEffect();
                    }
                    else
                    {
                        StopRollBack();
                    }
                }
                break;

            case ScrollState.Accelate:
                // mAccelate drops by 1 per frame, so the speed rises with frame count rather than
                // time; at 60 fps it reaches the 540 cap after 1.5 s.
                CalculateAccelate();
                UpdateRotate();
                mLastTime -= Time.deltaTime;
                if (mLastTime < 0)
                {
                    StartCombo();
                }
                break;
            case ScrollState.SLOW:
                UpdateSlowRoll();
                break;
                
            case ScrollState.JUMP:
                // The flag stops a second spring-back from starting on later frames while the
                // first is still bouncing.
                if (!mIsJumpOver)
                {
                    mIsJumpOver = true;
                    if (mIsRollOverJump)
                    {
                        WheelSpringBack(delegate()
                        {
                            mScrollState = ScrollState.OVER;
                        });
                    }
                    else
                    {
                        mScrollState = ScrollState.OVER;
                    }
                }
                break;
            
            // RollOver snaps the angle exactly, then the wheel idles until the next Run.
            case ScrollState.OVER:
                RollOver();
                mScrollState = ScrollState.IDLE;
                break;
        }

        // Runs in every state, so a fast offset can spin while the scroll machine is idle.
        if (mIsFastOffset)
        {
            UpdateFastOffset();
        }
    }

    /// <summary>
    /// Snapping here removes any drift left by frame-based rotation, and the stored angle becomes
    /// the next round's starting point.
    /// </summary>
    void RollOver()
    {
        mIsRoundOver = true;
        mTransform.eulerAngles = new Vector3(TargetRollAngle, 0f, 0f);
        mRollEndAngle = TargetRollAngle;
    }

    /// <summary>
    /// Starts the spin visuals: the foreground animation, one background effect and the moving
    /// position tween.
    /// </summary>
    public void BeginRollEffect()
    {
        if (mForeLightEntry != null)
        {
            mForeLightEntry.PlayAnimation(true);
        }
        // Priority order is lock, then free spin, then start bounce, then the standard effect;
        // only the first match plays.
        if (IsEffectLock)
        {
            PlayLockEffect();
        }
        else if (IsEffectFreespin)
        {
            PlaySpecialEffect();
        }
        else if (IsBeginRollSpring)
        {
            PlayRollEffect();
        }
        else
        {
            PlayStandEffect();
        }

        // Only a normally rolling wheel that is not locked this round blurs its items and enables
        // the MH shader flag.
        if (!RecordMgr.IsCurrLockWheel(mId) && RollType == RollType.NORMAL)
        {
            ShowItemState(WheelItem.ImgType.Blur);
            ShowWheelEffect(EffectType.MH);
        }
        
        if (mForeLightEntry != null)
        {
            mForeLightEntry.PlayForeLightFlash(false);
        }
        // EndRollEffect resets the transform to the tween's from value and disables the tween
        // again.
        mTWeenPos.enabled = true;
        mTWeenPos.Play();
    }

    /// <summary>
    /// Restores the stopped look and plays the stop sound. It runs from OnRollFinished, so both the
    /// direct stop and the combo Prime and Middle stops pass through it.
    /// </summary>
    void EndRollEffect()
    {
        // Putting back the start position first ensures a stopped wheel is not left mid-wobble.
        mTWeenPos.transform.localPosition = mTWeenPos.from;
        mTWeenPos.enabled = false;
        if(IsBeginRollSpring)
            mLightEntry.CloseRoll();

        ShowWheelEffect(EffectType.Light);
        ShowItemState(WheelItem.ImgType.Normal);
        SetIconBright();
        if (mForeLightEntry != null)
        {
            mForeLightEntry.PlayAnimation(false);
        }

        EndComboEffect();

        // Combo wheels play duang1, duang2 or duang3 by mId, with every id above 1 getting duang3.
        // Other wheels play duang1 if RecordMgr flags them, otherwise the plain stop sound.
        if (IsCombo)
        {
            if (mId == 0)
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/duang1");
            }
            else if (mId == 1)
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/duang2");
            }
            else
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/duang3");
            }
        }
        else
        {
            if (RecordMgr.IsComboWheelOne(mId))
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/duang1");
            }
            else
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/wheel_stop");
            }

        }
    }

    void BeginComboEffect()
    {
        PlayFastLightEffect();
        MusicMgr.PlaySoundEffect("pkg_sound_scene/reel_run_fast");

    }

    /// <summary>
    /// The wheel_item_show message undoes any hide sent while the fast light ran.
    /// </summary>
    void EndComboEffect()
    {
        StopFastLightEffect();
        
        facade.SendMessageCommand("wheel_item_show", mId);
    }

    /// <summary>
    /// On gate 6 a shifting wheel flashes its replaceable symbols, while on other gates it keeps
    /// its look. A wheel that does not shift is darkened with black items and both shader flags
    /// off.
    /// </summary>
    public void BeginOffsetAndSpringBeforeEffect()
    {
        if (RecordMgr.IsWheelOffset(mId))
        {
            switch (DataMgr.CurGateID)
            {
                case 6:
                    ShowItemReplaceFlash();
                    break;
            }
        }
        else
        {
            ShowItemState(WheelItem.ImgType.Black);
            ShowWheelEffect(EffectType.Normal);

        }
    }
    /// <summary>
    /// MOVE offsets keep the normal look. Other types hide items and start the fast light and
    /// sound, though PlayFastLightEffect may immediately send a show instead, depending on the
    /// section flag.
    /// </summary>
    void BeginOffsetAndSpringAfterEffect()
    {
        if (mOffsetType == OffsetType.MOVE)
        {
            return;
        }
        facade.SendMessageCommand("wheel_item_hide", mId);
        
        PlayFastLightEffect();
        
		MusicMgr.PlaySoundEffect("pkg_sound_scene/reel_run_fast");
    }

    /// <summary>
    /// Ends the offset visuals and then applies the result effects: stop sound, item highlights,
    /// the lock effect and one background effect.
    /// </summary>
    public void EndOffsetEffect()
    {
        facade.SendMessageCommand("wheel_item_show", mId);
        ShowWheelEffect(EffectType.Light);
        ShowItemState(WheelItem.ImgType.Normal);
        StopFastLightEffect();
		MusicMgr.StopSoundEffect("pkg_sound_scene/reel_run_fast", true);

        if (RecordMgr.IsWheelOffset(mId))
        {
            if (DataMgr.GetSection().offsetType == OffsetType.MOVE)
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/wheel_stop");
            }
            else
            {
                MusicMgr.PlaySoundEffect("pkg_sound_scene/duang3");
            }
        }

        ShowItemEffect();

        // When an ice lock sound is configured, the lock effect and that sound wait 0.5 s in
        // WaitIceEffect; otherwise the lock effect plays now.
        if (IsEffectNextLock)
        {
            if (DataMgr.GetSection().iceLockSound != null)
            {
                StartCoroutine(WaitIceEffect());
            }
            else
            {
                PlayLockEffect();
                
            }
            if (DataMgr.GetSection().mayaLockSound != null)
            {
                if (RecordMgr.IsLockListAdd)
                {
                    MusicMgr.PlaySoundEffect(DataMgr.GetSection().mayaLockSound);
                }
            }
        }
        else
        {
            mLightEntry.CloseLockEffect();
        }

        // Background priority is big win, then little win, then free spin, then standard.
        if (IsEffectNextBigWin)
        {
            PlayBigEffect();
        }
        else if (IsEffectNextLittle)
        {
            PlayLittleEffect();
        }
        else if (IsEffectNextFreespin)
        {
            PlaySpecialEffect();
        }
        else
        {
            PlayStandEffect();
        }
    }

    IEnumerator WaitIceEffect()
    {
        yield return new WaitForSeconds(0.5f);
        PlayLockEffect();
        MusicMgr.PlaySoundEffect(DataMgr.GetSection().iceLockSound);
    }
    

    /// <summary>
    /// Bright items come from brightList, and reward items blink. The caller's lists must hold only
    /// existing keys, since missing ones throw.
    /// </summary>
    void ShowItemEffect()
    {
        foreach (int index in brightList)
        {
            itemDict[index].ShowState(WheelItem.ImgType.Bright);
        }

        foreach (int index in rewardList)
        {
            int currIndex = index;
            // With the big plane in use, the item at key 3 is the enlarged replacement surface
            // built in GenerateItem, so rewards at 2 and 4 blink that item instead.
            if (index == 2 || index == 4)
            {
                if(DataMgr.GetSection().useBigPlane)
                    currIndex = 3;
            }
            itemDict[currIndex].ShowState(WheelItem.ImgType.Blink);
        }
    }

    /// <summary>
    /// Indexes keys 0 to Count-1, so it relies on GenerateItem having found every surface; a gap in
    /// the keys would throw.
    /// </summary>
    void ShowItemState(WheelItem.ImgType img)
    {
        for (int i = 0; i < itemDict.Count; i++)
        {
            itemDict[i].ShowState(img);
        }
    }

    /// <summary>
    /// Pairs item i with symbol i of the wheel data and flashes only the symbols marked isReplace.
    /// </summary>
    void ShowItemReplaceFlash()
    {
        for (int i = 0; i < itemDict.Count; i++)
        {
            int symbolId = mWheel.symbolList[i];
            Data.Symbol symbol = DataMgr.GetSymbolByID(symbolId);
            if (symbol.isReplace)
            {
                itemDict[i].ShowState(WheelItem.ImgType.Flash);
            }
        }
    }

    /// <summary>
    /// Unlike ShowItemEffect, it skips indices with no item and shows reward items as Bright rather
    /// than Blink.
    /// </summary>
    void SetIconBright()
    {
        foreach (int index in brightList)
        {
            if (itemDict.ContainsKey(index))
            {
                itemDict[index].ShowState(WheelItem.ImgType.Bright);
            }
        }
        foreach (int index in rewardList)
        {
            if (itemDict.ContainsKey(index))
            {
                itemDict[index].ShowState(WheelItem.ImgType.Bright);
            }
        }
    }

    

    /// <summary>
    /// The section setting decides whether items stay visible under the fast light.
    /// </summary>
    void PlayFastLightEffect()
    {
        mLightEntry.ShowFast();
        if (DataMgr.GetSection().isFastShowItem)
        {
            facade.SendMessageCommand("wheel_item_show", mId);
        }
        else
        {
            facade.SendMessageCommand("wheel_item_hide", mId);
        }
    }

    void StopFastLightEffect()
    {
        mLightEntry.CloseBlink();
    }

    /// <summary>
    /// The next-lock check sits inside the null check. When a light entry exists on a next-lock
    /// round, the foreground flash is skipped too; with no light entry, the flash still plays.
    /// </summary>
    public void PlayLittleEffect()
    {
        if (mLightEntry != null)
        {
            if(mIsNextLockRound)
                return;
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.Little);
        }
        if (mForeLightEntry != null)
        {
            mForeLightEntry.PlayForeLightFlash(true);
        }
    }

    public void PlayBigEffect()
    {
        if (mLightEntry != null)
        {
            if(mIsNextLockRound)
                return;
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.Big);
        }
        if (mForeLightEntry != null)
        {
            mForeLightEntry.PlayForeLightFlash(true);
        }
    }

    public void PlayLockEffect()
    {
        if (mLightEntry != null)
        {
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.LockWheel);
        }
    }

    public void PlayTriggerEffect()
    {
        if (mLightEntry != null)
        {
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.TriggerSpecial);
        }
    }

    public void PlayRollEffect()
    {
        if (mLightEntry != null)
        {
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.Roll);
        }
    }

    public void PlaySpecialEffect()
    {
        if (mLightEntry != null)
        {
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.Special);
        }
    }

    public void PlayStandEffect()
    {
        if (mLightEntry != null)
        {
            mLightEntry.ShowWheelBgEffect(WheelLightEntry.WheelBgType.Normal);
        }
    }

    #endregion

    
    #region init
    /// <summary>
    /// Must run once, after mId is set and before any spin, because every later item lookup depends
    /// on the dictionary built here. Calling it again would hit a duplicate key in itemDict.Add.
    /// </summary>
    public void InitData()
    {
        mWheel = DataMgr.GetWheelByIndex(mId);
        GenerateItem();
        GenerateLight();
        GenerateForeLight();
        // A 0.01 s tween from 0 to the origin reel's angle sets the starting position almost at
        // once through the same component used later.
        mTweenRotation.duration = 0.01f;
        mTweenRotation.from = new Vector3(0, 0, 0);
        mTweenRotation.to = new Vector3(WheelMgr.GetAngleByIndex(mWheel.originReel, mId), 0, 0);
        mTweenRotation.PlayForward();
        itemDict[mWheel.originReel].ShowState(WheelItem.ImgType.Bright);
    }

    /// <summary>
    /// Builds a curve that is zero at both ends, with slope 1 at each. As a Hermite segment it is
    /// 2t³ − 3t² + t, for example about 0.094 at t = 0.25 and −0.094 at t = 0.75, so it swings up,
    /// then down, then back to zero.
    /// </summary>
    AnimationCurve GetAnimationCurve()
    {
        Keyframe a = new Keyframe();
        a.inTangent = 0;
        a.outTangent = 1;
        a.tangentMode = 0;
        a.time = 0;
        a.value = 0;

        Keyframe b = new Keyframe();
        b.inTangent = 1;        
        b.outTangent = 0;        
        b.tangentMode = 0;
        b.time = 1;
        b.value = 0;
        AnimationCurve curvie = new AnimationCurve();
        curvie.AddKey(a);
        curvie.AddKey(b);
        return curvie;
    }

    /// <summary>
    /// Searches the whole hierarchy under the root for the entry with this wheel's id. If several
    /// match, each is initialised and the last one is kept. CloseRoll, CloseBlink, CloseLockEffect
    /// and ShowFast are called on it without a null check, so a match must exist.
    /// </summary>
    void GenerateLight()
    {
	    WheelLightEntry[] lightEntries = this.transform.root.gameObject.GetComponentsInChildren<WheelLightEntry>();
        foreach (WheelLightEntry entry in lightEntries)
        {
            if (entry.ID == mId)
            {
                mLightEntry = entry;
                mLightEntry.InitData();
            }
        }
    }

    void GenerateForeLight()
    {
        WheelForeLightEntry[] foreLightEntries = this.transform.root.gameObject.GetComponentsInChildren<WheelForeLightEntry>();
        foreach (WheelForeLightEntry entry in foreLightEntries)
        {
            if (entry.ID == mId)
            {
                mForeLightEntry = entry;
                mForeLightEntry.InitData();
            }
        }
    }


    /// <summary>
    /// Maps each symbol index j to the child surface "polySurface" + j and keys the WheelItem by j;
    /// a surface that is missing leaves its key out.
    /// </summary>
    void GenerateItem()
    {
        int length = mWheel.symbolList.Count;
        Transform trans = transform.Find(DataMgr.GetEffect().prefabName.wheelItem).transform;
        for (int j = 0; j < length; j++)
        {
            string name = "polySurface" + j;
            Transform child = trans.FindChild(name);
            if (child != null)
            {
                // Slot 3 has an alternate "_new" surface. With the big plane in use the normal one
                // is hidden and the alternate becomes the item; without it, the alternate is
                // hidden if present.
                if (j == 3)
                {
                    if(DataMgr.GetSection().useBigPlane)
                    {
                        child.gameObject.SetActive(false);
                        name = "polySurface" + j + "_new";
                        child = trans.FindChild(name).transform;

                    }
                    else
                    {
                        name = "polySurface"  + j + "_new";
                        Transform bigplane = trans.FindChild(name);
                        if (bigplane != null)
                        {
                            bigplane.gameObject.SetActive(false);
                        }
                    }
                }
                // Reuses an existing WheelItem component, or adds one, so the prefab need not
                // carry it.
                WheelItem item = child.gameObject.GetComponent<WheelItem>();
                if (item == null)
                {
                    item = child.gameObject.AddComponent<WheelItem>();
                }
                int symbolId = mWheel.symbolList[j];
                item.Init(DataMgr.GetSymbolByID(symbolId), mId);

                itemDict.Add(j, item);
            }
        }
    }

    /// <summary>
    /// Hiding keeps bright items visible; showing restores every item.
    /// </summary>
    void ResetItemVisibale(bool isShow)
    {
        if (!isShow)
        {
            foreach (KeyValuePair<int, WheelItem> entry in itemDict)
            {
                if (!brightList.Contains(entry.Key))
                {
                    entry.Value.ItemHide();
                }
            }
        }
        else
        {
            foreach (KeyValuePair<int, WheelItem> entry in itemDict)
            {
                entry.Value.ItemShow();
            }
        }
    }
    #endregion



    #region rollscrolldown
    /// <summary>
    /// Rotates about local X by speed × deltaTime. For example, at 450 − 0 = 450 degrees per second
    /// and 60 fps that is 7.5 degrees per frame, negative for DOWN.
    /// </summary>
    void UpdateRotate()
    {
        switch (mScrollDir)
        {
            case ScrollDirection.DOWN:
                mTransform.Rotate(-(mRollAngleSpeed - mAccelate) * Time.deltaTime, 0, 0);
                break;
            case ScrollDirection.IDLE:
                mIsFinishRoll = true;
                break;
            case ScrollDirection.UP:
                mTransform.Rotate((mRollAngleSpeed - mAccelate) * Time.deltaTime, 0, 0);
                break;
        }
    }


    //slow
    void UpdateSlowRoll()
    {
        // Slows the wheel from combo speed to a crawl while it turns a fixed total angle, then
        // ends the roll.
        switch (mScrollDir)
        {
            case ScrollDirection.DOWN:
                if (!mIsSlowRoll)
                {
                    // Deceleration is per frame. Starting from −90, adding 18 per frame passes 240
                    // after 19 frames (252), then 2.3 per frame passes 420 after 74 more (about
                    // 422.2), leaving roughly 28 degrees per second.
                    if (mAccelate > 240f)
                        mAccelate += 2.3f;
                    else
                        mAccelate += 18;
                    if (mAccelate > 420f)
                    {
                        mAccelate += Time.deltaTime * 2f;
                        mIsSlowRoll = true;
                    }
                }
                float currAngle = (mRollAngleSpeed - mAccelate) * Time.deltaTime;
                mSlowAngle += currAngle;
                mTransform.Rotate(-currAngle, 0f, 0);
                // After StartCombo snaps the wheel to the target, turning 360 degrees brings it
                // back close to the target before RollOver snaps it exactly.
                if (mSlowTotalAngle - mSlowAngle < 0.1f)
                {
                    mIsSlowRoll = false;
                    SlowRollOver();
                }
                break;
            case ScrollDirection.IDLE:
                mIsFinishRoll = true;
                break;
            case ScrollDirection.UP:
                // The UP branch decelerates by 1 per frame and ends after 720 degrees instead of
                // mSlowTotalAngle.
                if (!mIsSlowRoll)
                {
                    mAccelate += 1f;
                    if (mAccelate > 420f)
                    {
                        mIsSlowRoll = true;
                    }
                }
                float slowAngle = 720f;
                float frameAngle = (mRollAngleSpeed - mAccelate) * Time.deltaTime;
                mSlowAngle += frameAngle;
                mTransform.Rotate(frameAngle, 0, 0);
                if (slowAngle - mSlowAngle < 0.1f)
                {
                    MusicMgr.StopSoundEffect("pkg_sound_scene/reel_run_fast", false);
                    SlowRollOver();
                }
                break;
        }
    }

    /// <summary>
    /// Entering JUMP hands the end of the round to Update: an optional spring-back, then RollOver.
    /// </summary>
    void SlowRollOver()
    {
        SetIconBright();
        MusicMgr.PlaySoundEffect("pkg_sound_scene/wheel_stop");
        mScrollState = ScrollState.JUMP;
    }

    /// <summary>
    /// Starts one swing of a bounce about target, to the side given by mIsDampHit, at distance
    /// total. OnJumpFinished and StartDamp then shrink or grow the distance by step and repeat
    /// until total or count goes negative, then settle on target and run func. The caller must set
    /// mDampStart to the current angle first, because the first swing starts from it.
    /// </summary>
    void DampSpringBack(float target, float step, float total, float timer = 0.1f,int count = 0, System.Action func = null,float timeStep = 0)
    {
        mIsDisturb = true;
        mDampDuration = timer;
        mDampDurationStep = timeStep;
        mDampCount = count;
        mDampTarget = target;
        mDampStep = step;
        mDampTotal = total;
        mDampCallBack = func;
        // From is read before mDampStart is overwritten, so each swing starts where the previous
        // one ended.
        mTweenRotation.from = new Vector3(mDampStart, 0f, 0);
        if (mIsDampHit)
        {
            mDampStart = mDampTarget + mDampTotal;
        }
        else
        {
            mDampStart = mDampTarget - mDampTotal;
        }
        mTweenRotation.to = new Vector3(mDampStart, 0f, 0);
        mTweenRotation.duration = mDampDuration;
        // Clearing first stops a handler from an earlier tween on this component from also firing.
        mTweenRotation.onFinished.Clear();
        EventDelegate.Add(mTweenRotation.onFinished, OnJumpFinished);
        mTweenRotation.ResetToBeginning();
        mTweenRotation.PlayForward();
    }

    /// <summary>
    /// Updates the sequence after each swing: flips the side, uses up one count, changes the
    /// distance by the current step and then grows the step by 0.1.
    /// </summary>
    void OnJumpFinished()
    {
        mIsDampHit = !mIsDampHit;
        mDampCount --;
        mDampTotal -= mDampStep;
        mDampStep += 0.1f;
        mDampDuration += mDampDurationStep;
        StartCoroutine(StartDamp());
    }

    IEnumerator StartDamp()
    {
        yield return new WaitForSeconds(mDampDuration);
        // For example, WheelSpringBack on a normal wheel swings to target −2, +1.6, −1.1 and +0.5.
        // The total then becomes −0.2, so this final tween runs from +0.5 back to target.
        if (mDampTotal < 0 || mDampCount < 0)
        {
            mTweenRotation.from = new Vector3(mDampStart, 0f, 0);
            mTweenRotation.to = new Vector3(mDampTarget, 0f, 0);
            mTweenRotation.duration = mDampDuration;
            mTweenRotation.onFinished.Clear();
            EventDelegate.Add(mTweenRotation.onFinished, delegate()
            {
                mIsDisturb = false;
                if (mDampCallBack != null)
                {
                    mDampCallBack();
                }
                else
                {
                    Debug.LogError("dampCallBack is Null");
                }
            });
            mTweenRotation.ResetToBeginning();
            mTweenRotation.PlayForward();
        }
        else
        {
            // No time step is passed here, so mDampDurationStep becomes 0 and later swings keep
            // the current duration.
            DampSpringBack(mDampTarget, mDampStep, mDampTotal, mDampDuration, mDampCount, mDampCallBack);
        }
    }
    #endregion

    #region stop
    /// <summary>
    /// Runs once per round. Whatever the current angle, the wheel jumps to 90 degrees past the
    /// target and rolls back onto it; for target 30, that is a tween from 120 to 30 over 0.1 s.
    /// </summary>
    void StopRollBack()
    {
        if (!mIsFinishRoll)
        {
            mIsFinishRoll = true;
            StartRotOver(TargetRollAngle + 90f, TargetRollAngle, mStopDurationTime);
        }
    }


    /// <summary>
    /// Resets the tween and its delay before use, because the same component also plays bounces and
    /// offset moves.
    /// </summary>
    void StartRotOver(float start, float end, float duration)
    {
        mTweenRotation.ResetToBeginning();
        mTweenRotation.delay = 0;
        mTweenRotation.from = new Vector3(start, 0, 0);
        mTweenRotation.to = new Vector3(end, 0, 0);
        mTweenRotation.duration = duration;
        mTweenRotation.onFinished.Clear();
        EventDelegate.Add(mTweenRotation.onFinished, OnRollFinished);
        mTweenRotation.PlayForward();
    }

    /// <summary>
    /// Ends the stop tween: Stop is allowed again, the stop visuals and sound run, and JUMP lets
    /// Update finish the round.
    /// </summary>
    void OnRollFinished()
    {
        mIsDisturb = false;
        EndRollEffect();
        mScrollState = ScrollState.JUMP;
    }

    /// <summary>
    /// With direction IDLE the wheel goes straight to OVER and func is never called. Bonus wheels
    /// bounce less: 1.5 degrees shrinking by 0.3 and up, against 2 shrinking by 0.4 and up.
    /// </summary>
    void WheelSpringBack(System.Action func = null)
    {
        if (mScrollDir == ScrollDirection.IDLE)
        {
            mScrollState = ScrollState.OVER;
        }
        else
        {
            mDampStart = TargetRollAngle;
            if (mWheel.wheelType == WheelType.BONUS)
            {
                DampSpringBack(mDampStart, 0.3f, 1.5f, 0.033f, 6, func);
            }
            else
            {
                DampSpringBack(mDampStart, 0.4f, 2f, 0.033f, 6, func);
            }
        }
    }
    #endregion



    #region offset

    /// <summary>
    /// Counts down the fast spin while rotating. On expiry it stops spinning, marks the offset
    /// over, and bounces onto the angle RecordMgr gives for after the offset, with a strong or weak
    /// bounce.
    /// </summary>
    void UpdateFastOffset()
    {
        mFastOffsetTimer -= Time.deltaTime;
        if (mFastOffsetTimer < 0)
        {
            mIsFastOffset = false;
            mIsOffsetOver = true;
            mLightEntry.CloseRoll();
            float angle = RecordMgr.GetAngleAfterOffset(mId);

            mDampStart = angle;
            if (mIsOffsetSpringStrong)
            {
                DampSpringBack(mDampStart, 0.6f, 3f, 0.03f, 6, OnFinishFastOffset);
            }
            else
            {
                DampSpringBack(mDampStart, 0.3f, 1.5f, 0.01f, 6, OnFinishFastOffset);
            }
        }
        UpdateRotate();
    }

    void OnFinishFastOffset()
    {
        // The next round's start bounce or free-spin tween begins from the angle the offset left.
        mRollEndAngle = RecordMgr.GetAngleAfterOffset(mId);
    }



    /// <summary>
    /// If the angles before and after differ by more than 45 degrees, the target is moved down a
    /// full turn so the tween takes the short way. For example, 10 to 350 becomes 10 to −10.
    /// </summary>
    void StartOffset()
    {
        float beforeAngle = RecordMgr.GetAngleBeforeOffset(mId);
        float afterAngle = RecordMgr.GetAngleAfterOffset(mId);
        if (Mathf.Abs(beforeAngle - afterAngle) > 45)
        {
            afterAngle -= 360;
        }
        StartCoroutine(OffsetMove(beforeAngle, afterAngle, 0.4f));
    }

    /// <summary>
    /// Waits duration, then tweens over the same duration. With move-back set, it goes to an
    /// overshoot 0.2 symbol past the end and bounces in OnOffsetFinish; otherwise it goes straight
    /// to the end.
    /// </summary>
    IEnumerator OffsetMove(float start, float end, float duration)
    {
        yield return new WaitForSeconds(duration);
        mOffsetEnd = end;
        // The overshoot side follows mIsOffsetDirection; with 36 degrees per symbol and an end of
        // 100, the overshoot is 107.2 or 92.8.
        if (mIsOffsetDirection)
        {
            mOffsetStart = mOffsetEnd + WheelMgr.AnglePerSymbol(mId) * 0.2f;
        }
        else
        {
            mOffsetStart = mOffsetEnd - WheelMgr.AnglePerSymbol(mId) * 0.2f;
        }

        mTweenRotation.ResetToBeginning();
        mTweenRotation.delay = 0;
        mTweenRotation.from = new Vector3(start, 0, 0);
        mTweenRotation.onFinished.Clear();

        if (mIsOffsetMoveBack)
        {
            mTweenRotation.to = new Vector3(mOffsetStart, 0, 0);
            EventDelegate.Add(mTweenRotation.onFinished, OnOffsetFinish);
        }
        else
        {
            mTweenRotation.to = new Vector3(end, 0, 0);
            EventDelegate.Add(mTweenRotation.onFinished, OnFinishOffset);
        }

        mTweenRotation.duration = duration;
        mTweenRotation.PlayForward();
    }

    /// <summary>
    /// Runs twice. The first call swings from the overshoot to 0.1 symbol on the other side of the
    /// end, and the second settles on the end and finishes the offset. With 36 degrees per symbol
    /// and an end of 100, the path is 107.2, 96.4, 100.
    /// </summary>
    void OnOffsetFinish()
    {
        if (mIsOffsetAnima)
        {
            return;
        }
        // mIsOffsetAnima makes any call after the second a no-op.
        if (mIsOffsetJump)
        {
            mIsOffsetAnima = true;
            mTweenRotation.ResetToBeginning();
            mTweenRotation.delay = 0;
            mTweenRotation.from = new Vector3(mOffsetStart, 0, 0);
            mTweenRotation.to = new Vector3(mOffsetEnd, 0, 0);
            mTweenRotation.duration = 0.1f;
            mTweenRotation.onFinished.Clear();
            EventDelegate.Add(mTweenRotation.onFinished, OnFinishOffset);
            mTweenRotation.PlayForward();
        }
        else
        {
            mIsOffsetJump = true;
            // The tween's from value is taken from mOffsetStart before it is reassigned below, so
            // this swing starts at the old overshoot.
            mTweenRotation.ResetToBeginning();
            mTweenRotation.delay = 0;
            mTweenRotation.from = new Vector3(mOffsetStart, 0, 0);
            if (mIsOffsetDirection)
            {
                mOffsetStart = mOffsetEnd - WheelMgr.AnglePerSymbol(mId) * 0.1f;
            }
            else
            {
                mOffsetStart = mOffsetEnd + WheelMgr.AnglePerSymbol(mId) * 0.1f;
            }

            mTweenRotation.to = new Vector3(mOffsetStart, 0, 0);
            mTweenRotation.duration = 0.15f;
            mTweenRotation.onFinished.Clear();
            EventDelegate.Add(mTweenRotation.onFinished, OnOffsetFinish);
            mTweenRotation.PlayForward();
        }
    }

    /// <summary>
    /// Also reached directly from RunOffset when there is no offset, so it must not rely on any
    /// offset tween having run.
    /// </summary>
    void OnFinishOffset()
    {

        mIsOffsetOver = true;
        mLightEntry.CloseRoll();
    }
    #endregion

    #region combo

    /// <summary>
    /// Ends the combo acceleration once per round. Prime and Middle stop the same way as
    /// StopRollBack. Height snaps to the target and enters SLOW for one more slow full turn. A
    /// level not listed leaves the state as it is.
    /// </summary>
    void StartCombo()
    {
        if (!mIsFinishRoll)
        {
            mIsFinishRoll = true;
            switch (ComboLevel)
            {
                case ComboLevel.Prime:
                    StartRotOver(TargetRollAngle + 90f, TargetRollAngle, mStopDurationTime);
                    break;
                case ComboLevel.Middle:
                    StartRotOver(TargetRollAngle + 90f, TargetRollAngle, mStopDurationTime);
                    break;
                case ComboLevel.Height:
                    mTransform.eulerAngles = new Vector3(TargetRollAngle, 0f, 0f);
                    mScrollState = ScrollState.SLOW;
                    break;
            }
        }
    }

    #endregion

    #region accelate
    /// <summary>
    /// Lowers mAccelate by 1 each frame down to the floor, raising the speed from 450 to at most
    /// 540 degrees per second.
    /// </summary>
    void CalculateAccelate()
    {
        mAccelate -= 1;
        if (mAccelate < mMaxSpeed)
            mAccelate = mMaxSpeed;
    }
    /// <summary>
    /// Floor for mAccelate, not a speed: −90 makes the top speed 450 + 90.
    /// </summary>
    float mMaxSpeed = -90f;

    #endregion
}
