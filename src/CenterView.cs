/*
 * Drives the lobby screen: a table of game cells, the coin, level and experience readouts, the
 * hourly bonus and the menu buttons. Showing the view starts PreloadCell, which on the first
 * showing loads one cell template per gate plus the slider and coming-soon templates, then calls
 * Init. Init registers for messages, binds controls once and refreshes the display, and the table
 * then asks ConfigCellAtTable for each row, which copies a stored template. The hourly bonus runs
 * as a one-second polling loop through CheckHoursSign and CheckHoursShow. Collecting it plays a
 * fly effect whose arrival credits the coins in ShowGoldHitEffect.
 */
using AssetBundles;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CenterView : AppView, IUIView, OWTableViewDelegate
{
    private UIManager.UINode rootNode;
    /// <summary>
    /// Gates in GetSortList order. ConfigCellAtTable maps table rows onto this list, and RefreshUI
    /// reloads it on each Init.
    /// </summary>
    private List<MyGateItem> _gateList = new List<MyGateItem>();
    public UICenter _ui;
    private UIMachineTableScale mTableScale;
    /// <summary>
    /// Set after the first Init binds the UI and the button clicks, so repeated showings don't add
    /// the handlers again.
    /// </summary>
    private bool _inited;
    private bool _isHourBonusOk;
    /// <summary>
    /// Length of the hourly bonus wait, in the units of Util.GetTimeStamp. CheckHoursSign divides
    /// it by 1000 to get the 3,600-second countdown.
    /// </summary>
    private int _hourTime = 3600000;
    /// <summary>
    /// Cell templates keyed by asset name: UI_Center_Cell_ plus a gate idx, or the slider and
    /// coming-soon names. PreloadCell fills it once.
    /// </summary>
    private Dictionary<string, GameObject> mPreloadCellList = new Dictionary<string, GameObject>();
    /// <summary>
    /// The ready-to-collect effect. Null means none is showing, which CheckHoursSign checks before
    /// starting one.
    /// </summary>
    private GameObject mEffectGoldReady;
    /// <summary>
    /// ShowGoldFlyEffect resets it and the first ShowGoldHitEffect after that sets it, so one
    /// collect credits the bonus once.
    /// </summary>
    private bool mIsFirstGoldHit;

    /// <summary>
    /// The same message names are used to register in Init and to remove in BeforeCloseUI; a
    /// new list is built on each read.
    /// </summary>
    private List<string> MessageList
    {
        get
        {
            List<string> list = new List<string>();
            list.Add("gold");
            list.Add("gems");
            list.Add("level");
            list.Add("ui_sign");
            list.Add("ui_login");
            list.Add("exp");
            list.Add("ui_mail");
            list.Add("user_login_msg");
            list.Add("user_exit_msg");
            list.Add("ui_mission_complete");
            list.Add("rateus");
            return list;
        }
    }

    /// <summary>
    /// Builds the cell for one table row. With slider items present, row 0 is the slider and gate
    /// rows shift down by one: with 3 gates, rows 1 to 3 show gates 0 to 2, row 4 is coming soon
    /// and later rows return null. Without a slider, rows 0 to 2 are gates and row 3 is coming
    /// soon.
    /// </summary>
    public OWTableViewCell ConfigCellAtTable(OWTableView table, int index)
    {
        if (PlayerInfoManager.Instance.PlayerInfo.mSliderInfo.SliderItemList.Count != 0)
        {
            if (index == 0)
            {
                GameObject prefab = this.FindPreloadPrefab("UI_Center_Cell_Slider");
                GameObject cellObj = Util.AddChild(this._ui._table._uiTable.gameObject, prefab);
                cellObj.SetActive(true);
                UICenterCell sliderCell = cellObj.GetComponent<UICenterCell>();
                sliderCell.InitSliderView(table._uiPanel.depth);
                return sliderCell;
            }
            if (index - 1 < this._gateList.Count)
            {
                string id = "UI_Center_Cell_" + this._gateList[index - 1]._baseInfo.idx;
                // A gate whose cell was not preloaded shows the coming-soon cell.
                GameObject prefab = this.FindPreloadPrefab(id) ?? this.FindPreloadPrefab("UI_Center_Cell_comingsoon");
                GameObject cellObj = Util.AddChild(this._ui._table._uiTable.gameObject, prefab);
                cellObj.SetActive(true);
                // Points every drag-scroll component in the cell, inactive ones included, at the
                // table's drag panel, so a drag that starts on a cell scrolls the table.
                UIDragScrollView[] componentsInChildren = cellObj.GetComponentsInChildren<UIDragScrollView>(true);
                foreach (UIDragScrollView view in componentsInChildren)
                {
                    view.scrollView = this._ui._table._uiDragPanel;
                }
                UICenterCell cell = cellObj.GetComponent<UICenterCell>();
                cell.Init(this._gateList[index - 1], new Action<int>(this.OnGateClick), this._ui.mPanelOnMachine);
                return cell;
            }
            if (index - 1 == this._gateList.Count)
            {
                GameObject prefab = this.FindPreloadPrefab("UI_Center_Cell_comingsoon");
                GameObject cellObj = Util.AddChild(this._ui._table._uiTable.gameObject, prefab);
                cellObj.SetActive(true);
                UICenterCell cell = cellObj.GetComponent<UICenterCell>();
                return cell;
            }
        }
        else
        {
            if (index < this._gateList.Count)
            {
                string id = "UI_Center_Cell_" + this._gateList[index]._baseInfo.idx;
                GameObject prefab = this.FindPreloadPrefab(id) ?? this.FindPreloadPrefab("UI_Center_Cell_comingsoon");
                GameObject cellObj = Util.AddChild(this._ui._table._uiTable.gameObject, prefab);
                cellObj.SetActive(true);
                UIDragScrollView[] componentsInChildren = cellObj.GetComponentsInChildren<UIDragScrollView>(true);
                foreach (UIDragScrollView view in componentsInChildren)
                {
                    view.scrollView = this._ui._table._uiDragPanel;
                }
                UICenterCell cell = cellObj.GetComponent<UICenterCell>();
                cell.Init(this._gateList[index], new Action<int>(this.OnGateClick), this._ui.mPanelOnMachine);
                return cell;
            }
            if (index == this._gateList.Count)
            {
                GameObject prefab = this.FindPreloadPrefab("UI_Center_Cell_comingsoon");
                GameObject cellObj = Util.AddChild(this._ui._table._uiTable.gameObject, prefab);
                cellObj.SetActive(true);
                UICenterCell cell = cellObj.GetComponent<UICenterCell>();
                return cell;
            }
        }
        return null;
    }

    public void AfterCloseUI(UIManager.UINode node)
    {
    }

    public void AfterShowUI(UIManager.UINode node)
    {
        this.rootNode = node;
        // Init runs only after PreloadCell finishes, because the cells the table builds copy from
        // the preloaded templates.
        base.StartCoroutine(this.PreloadCell());
    }

    public void BeforeCloseUI(UIManager.UINode node)
    {
        base.RemoveMessage(this, this.MessageList);
    }

    public void BeforeShowUI(UIManager.UINode node)
    {
    }

    private void OnGUI()
    {
    }

    /// <summary>
    /// Waits a second and checks again. CheckHoursSign starts this each time the bonus isn't ready,
    /// which makes a once-a-second countdown loop that stops when the bonus becomes available.
    /// </summary>
    private IEnumerator CheckHoursShow()
    {
        yield return new WaitForSeconds(1f);
        this.CheckHoursSign();
    }

    /// <summary>
    /// Polls every frame until every cell that has a UICenterCell reports IsLoadFinish. The check
    /// starts over at the first unfinished cell and always yields one frame before checking. It
    /// then reports full progress with UpdateLoadPercent and lets each cell run AfterLoadFinish.
    /// </summary>
    private IEnumerator CheckLoadFinish()
    {
        bool isLoadFinish = true;
        do
        {
            yield return null;
            isLoadFinish = true;
            foreach (OWTableViewCell tableCell in this._ui._table._cellList)
            {
                UICenterCell cell = tableCell.gameObject.GetComponent<UICenterCell>();
                if ((cell != null) && !cell.IsLoadFinish())
                {
                    isLoadFinish = false;
                    break;
                }
            }
        }
        while (!isLoadFinish);
        AppFacade.Instance.SendMessageCommand("UpdateLoadPercent", 1f);
        foreach (OWTableViewCell tableCell in this._ui._table._cellList)
        {
            UICenterCell cell = tableCell.gameObject.GetComponent<UICenterCell>();
            if (cell != null)
            {
                cell.AfterLoadFinish();
            }
        }
    }

    public void CheckLogin()
    {
        // Once the Facebook reward is taken, this sends ui_sign, which OnMessage turns into
        // CheckDaySign. Otherwise it shows the login screen only to a player who is neither logged
        // in nor a guest.
        if (!PlayerInfoManager.Instance.PlayerInfo.IsRewardFacebook)
        {
            if (!PlayerInfoManager.Instance.PlayerInfo.IsLogin && !PlayerInfoManager.Instance.PlayerInfo.IsGuest)
            {
                UIManager.Instance.ShowUIOld("UILogin", UIDepthType.Default, false, null, false);
            }
        }
        else
        {
            this.facade.SendMessageCommand("ui_sign", string.Empty);
        }
    }

    public void CheckMail()
    {
        // The tip also shows for a player who isn't logged in, even with no mail.
        if ((DataMgr.GetMailInfos().Count > 0) || !PlayerInfoManager.Instance.PlayerInfo.IsLogin)
        {
            this._ui._mailTip.SetActive(true);
        }
        else
        {
            this._ui._mailTip.SetActive(false);
        }
    }

    /// <summary>
    /// Decides from the last login time. On the same day nothing happens. On the previous day the
    /// sign screen opens. After a longer gap, mSignInfo.Sign(false) runs before the sign screen
    /// opens.
    /// </summary>
    public void CheckDaySign()
    {
        long lastLoginTime = PlayerInfoManager.Instance.PlayerInfo.mSignInfo.LastLoginTime;
        if (Util.IsSameDay(lastLoginTime))
        {
            Debug.Log("如果是今天 已经登陆过 不做任何处理");
        }
        else if (Util.IsSameLastDay(lastLoginTime))
        {
            Debug.Log("如果是昨天 连续签到");
            UIManager.Instance.ShowUIOld("UI_Sign", UIDepthType.Default, false, null, false);
        }
        else
        {
            Debug.Log("很多天没有登陆或签到， 重新计算");
            PlayerInfoManager.Instance.PlayerInfo.mSignInfo.Sign(false);
            UIManager.Instance.ShowUIOld("UI_Sign", UIDepthType.Default, false, null, false);
        }
    }

    /// <summary>
    /// Compares the time since the last collect with _hourTime. When the bonus is ready, it shows
    /// the collect button and starts the ready effect if none exists. Otherwise it shows the
    /// countdown and schedules another check in one second.
    /// </summary>
    public void CheckHoursSign()
    {
        long lastHoursTime = PlayerInfoManager.Instance.PlayerInfo.LastHoursTime;
        long timeStamp = Util.GetTimeStamp();
        long elapsed = timeStamp - lastHoursTime;
        if (elapsed >= this._hourTime)
        {
            this._isHourBonusOk = true;
        }
        else
        {
            this._isHourBonusOk = false;
        }
        if (this._isHourBonusOk)
        {
            this._ui._btnHourCollect.SetActive(true);
            this._ui._objHourCollectCountDown.SetActive(false);
            if (this.mEffectGoldReady == null)
            {
                base.StartCoroutine(this.ShowGoldReadyEffect());
            }
        }
        else
        {
            this._ui._btnHourCollect.SetActive(false);
            this._ui._objHourCollectCountDown.SetActive(true);
            // Seconds left, with each part truncated separately. Example: an elapsed value of
            // 900,000 gives 3,600 - 900 = 2,700 seconds, and the progress is 1 - 2,700/3,600 =
            // 0.25.
            int time = (int) ((this._hourTime / 1000) - (elapsed / 1000L));
            this._ui._labelHourCollect.text = Util.GetSecondStringToMinute(time);
            this._ui._hourCollectProgress.value = 1f - (time / 3600f);
            base.StartCoroutine(this.CheckHoursShow());
        }
    }

    /// <summary>
    /// Returns null when no template is stored under id, which lets callers fall back with ??.
    /// </summary>
    private GameObject FindPreloadPrefab(string id)
    {
        GameObject prefab = null;
        this.mPreloadCellList.TryGetValue(id, out prefab);
        return prefab;
    }

    private void Init()
    {
        // The messages are taken once the view is bound, as a reply from the server can come
        // while the cells load.
        base.RegisterMessage(this, this.MessageList);
        // UI lookup and button binding happen once per view; the refresh steps below run on every
        // showing.
        if (!this._inited)
        {
            this._ui = this.rootNode.gameObject.GetComponent<UICenter>();
            this.mTableScale = this._ui._table.GetComponent<UIMachineTableScale>();
            Util.AddClick(this._ui._btnSet, new Action<GameObject, object>(this.OnBtnClick), "menu");
            Util.AddClick(this._ui._btnStore, new Action<GameObject, object>(this.OnBtnClick), "buy");
            Util.AddClick(this._ui._btnHourCollect, new Action<GameObject, object>(this.OnBtnClick), "collect");
            Util.AddClick(this._ui._btnDailyMission, new Action<GameObject, object>(this.OnBtnClick), "DailyMission");
            Util.AddClick(this._ui._btnVip, new Action<GameObject, object>(this.OnBtnClick), "Vip");
            Util.AddClick(this._ui._btnFacebook, new Action<GameObject, object>(this.OnBtnClick), "facebook");
            Util.AddClick(this._ui._btnMail, new Action<GameObject, object>(this.OnBtnClick), "mail");
            Util.AddClick(this._ui._btnPig, new Action<GameObject, object>(this.OnBtnClick), "pig");
            this._inited = true;
        }
        PlayerInfoManager.Instance.PlayerInfo.HeartBeat();
        // RefreshUI also reloads _gateList and rebuilds the table. InitExp inside it only sends
        // "exp"; the level bar is set when OnMessage handles that message.
        this.RefreshUI();
        this.RefreshFacebookUI();
        this.CheckLogin();
        this.CheckHoursSign();
        // Runs alongside the table build and waits for the cells that the build creates.
        base.StartCoroutine(this.CheckLoadFinish());
        if (PlayerInfoManager.Instance.PlayerInfo.MusicOn)
        {
            MusicMgr.OpenBackSound();
        }
        if (PlayerInfoManager.Instance.PlayerInfo.SoundOn)
        {
            MusicMgr.OpenSoundEffect();
        }
        // OnMessage handles ui_mail by running CheckMail, which sets the mail tip.
        this.facade.SendMessageCommand("ui_mail", string.Empty);
        PanelMgr.CreateUITexture("lobby_facebook", delegate (Texture2D tex) {
            PlayerInfoManager.Instance.PlayerInfo._gateInfo.CustomIcon = tex;
        });
        PanelMgr.CreateUITexture("photo_you", delegate (Texture2D tex) {
            PlayerInfoManager.Instance.PlayerInfo._gateInfo.MeIcon = tex;
        });
    }

    private void InitExp()
    {
        this.facade.SendMessageCommand("exp", string.Empty);
    }

    /// <summary>
    /// Loads only while the store is empty, so later showings reuse the first showing's templates
    /// and go straight to Init. Loads run one at a time, each awaited before the next starts. A
    /// gate whose request is null is logged and skipped.
    /// </summary>
    private IEnumerator PreloadCell()
    {
        if (this.mPreloadCellList.Count <= 0)
        {
            string id = string.Empty;
            GameObject cellPrefab = null;
            this._gateList = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetSortList();
            foreach (MyGateItem item in this._gateList)
            {
                id = "UI_Center_Cell_" + item._baseInfo.idx;
                AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync("pkg_ui", id, typeof(GameObject));
                if (request == null)
                {
                    Debug.LogError("No cell:" + item._baseInfo.idx);
                }
                else
                {
                    // Waiting on the request coroutine lets the asset finish loading before
                    // GetAsset reads it.
                    yield return base.StartCoroutine(request);
                    cellPrefab = request.GetAsset<GameObject>();
                    if (cellPrefab != null)
                    {
                        // Stores an instance rather than the asset, kept under the view so that
                        // it outlives a scene load; Util.AddChild in ConfigCellAtTable copies from
                        // this instance for each cell.
                        this.mPreloadCellList.Add(id, UnityEngine.Object.Instantiate<GameObject>(cellPrefab, transform));
                    }
                }
            }
            // The slider and coming-soon templates load after the gates and are stored under their
            // own names.
            List<string> list = new List<string> {
                "UI_Center_Cell_Slider",
                "UI_Center_Cell_comingsoon"
            };
            foreach (string name in list)
            {
                AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync("pkg_ui", name, typeof(GameObject));
                if (request == null)
                {
                    Debug.LogError("No cell:" + name);
                }
                else
                {
                    yield return base.StartCoroutine(request);
                    cellPrefab = request.GetAsset<GameObject>();
                    if (cellPrefab != null)
                    {
                        this.mPreloadCellList.Add(name, UnityEngine.Object.Instantiate<GameObject>(cellPrefab, transform));
                    }
                }
            }
        }
        // Init runs whether or not every load succeeded; a gate without a template falls back to
        // the coming-soon cell.
        this.Init();
    }

    /// <summary>
    /// Rebuilds the table, which asks ConfigCellAtTable for each row, then yields one frame.
    /// </summary>
    private IEnumerator RefreshTable()
    {
        this._ui._table.UpdateTable(false);
        yield return null;
    }

    private void OnBtnClick(GameObject go, object param)
    {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        string str = param as string;
        switch (str)
        {
            case "menu":
                UIManager.Instance.ShowUIOld("UI_Set", UIDepthType.Default, false, null, false);
                return;

            case "buy":
                UIManager.Instance.ShowUIOld("UI_Coinsshop", UIDepthType.Default, false, null, false);
                return;

            case "collect":
                // Ignored until CheckHoursSign sets _isHourBonusOk. Storing the current time as
                // the last collect restarts the wait, so CheckHoursSign switches to the countdown.
                // The coins are added later, when the fly effect reaches its end in
                // ShowGoldHitEffect.
                if (this._isHourBonusOk)
                {
                    long timeStamp = Util.GetTimeStamp();
                    PlayerInfoManager.Instance.PlayerInfo.SetLastHoursTime(timeStamp);
                    this._isHourBonusOk = false;
                    this.CheckHoursSign();
                    MusicMgr.PlaySoundEffect("pkg_sound_common/hourlybonus");
                    PlayerInfoManager.Instance.PlayerInfo._missionInfo.UpdateDailyMission(DailyMissionType.GetHourBonus, 1);
                    base.StartCoroutine(this.ShowGoldFlyEffect());
                }
                return;

            case "DailyMission":
                UIManager.Instance.ShowUIOld("UI_Daily_Mission", UIDepthType.Default, false, null, false);
                return;

            case "Vip":
                UIManager.Instance.ShowUIOld("UI_Vip", UIDepthType.Default, false, null, false);
                return;

            case "mail":
                UIManager.Instance.ShowUIOld("UI_Mailbox", UIDepthType.Default, false, null, false);
                return;

            case "facebook":
                APIMgr.FacebookLogin();
                return;

            case "pig":
                UIManager.Instance.ShowUIOld("UI_Piggybank", UIDepthType.Default, false, null, false);
                return;
        }
    }

    private void OnGateClick(int gateId)
    {
        // The lookup result is stored before the null check. Only a found gate sets CurGateID and
        // starts loading the PlayLevel scene.
        MyGateItem gateInfo = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetGateInfo(gateId);
        PlayerInfoManager.Instance.PlayerInfo._gateInfo._curGateItem = gateInfo;
        if (gateInfo != null)
        {
            DataMgr.CurGateID = gateId;
            AppFacade.Instance.SendMessageCommand("UpdateShow", UpdateView.ShowType.Normal);
            SceneMgr.BeginLoadScene("PlayLevel");
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;
        switch (name)
        {
            case "gold":
                this._ui.ChangeGold();
                break;

            case "gems":
                break;

            case "level":
                this._ui._labelLevel.text = PlayerInfoManager.Instance.PlayerInfo.Level.ToString();
                break;

            case "ui_sign":
                this.CheckDaySign();
                break;

            case "ui_login":
                this.CheckLogin();
                break;

            case "ui_mail":
                this.CheckMail();
                break;

            case "exp":
            {
                long expByLevel = DataMgr.GetExpByLevel(PlayerInfoManager.Instance.PlayerInfo.Level);
                // Multiplying by 1f makes the division floating point: an Exp of 250 with 1,000
                // needed for the level gives 0.25.
                float progress = (1f * PlayerInfoManager.Instance.PlayerInfo.Exp) / expByLevel;
                this._ui._progressLevel.value = progress;
                break;
            }
            // Login and logout both only switch the button between FRIENDS and FACEBOOK.
            case "user_login_msg":
                this.RefreshFacebookUI();
                break;

            case "user_exit_msg":
                this.RefreshFacebookUI();
                break;

            case "ui_mission_complete":
                this.RefreshDailyMission();
                break;

            case "rateus":
                // With slider items present, row 0 is the slider cell, so its first slider entry
                // is removed; otherwise the table is rebuilt.
                if (PlayerInfoManager.Instance.PlayerInfo.mSliderInfo.SliderItemList.Count != 0)
                {
                    this._ui._table._cellList[0].transform.GetComponent<SliderView>().DelFirstSliderCell();
                }
                else
                {
                    base.StartCoroutine(this.RefreshTable());
                }
                break;
        }
    }

    private void RefreshDailyMission()
    {
        MyDailyMissionInfo info = PlayerInfoManager.Instance.PlayerInfo._missionInfo;
        int finishCount = info.GetFinishCount();
        // Fills the first finishCount markers and clears the rest: 5 markers with 2 missions done
        // gives 1, 1, 0, 0, 0.
        for (int i = 0; i < this._ui._spDailyMissionList.Count; i++)
        {
            if (i < finishCount)
            {
                this._ui._spDailyMissionList[i].fillAmount = 1f;
            }
            else
            {
                this._ui._spDailyMissionList[i].fillAmount = 0f;
            }
        }
        // The tip follows IsRewardAvaliable, apart from how many markers are filled.
        this._ui._dailyMissionTip.SetActive(info.IsRewardAvaliable());
    }

    private void RefreshFacebookUI()
    {
        if (PlayerInfoManager.Instance.PlayerInfo.IsLogin)
        {
            this._ui._labelFacebook.text = "FRIENDS";
            this._ui._spFacebook.spriteName = "lobby_friends";
        }
        else
        {
            this._ui._labelFacebook.text = "FACEBOOK";
            this._ui._spFacebook.spriteName = "lobby_facebook";
        }
    }

    private void RefreshUI()
    {
        this._ui._labelCoin.text = Util.ConvertToFormatWithOut(PlayerInfoManager.Instance.PlayerInfo.Gold.ToString());
        this._ui._labelLevel.text = PlayerInfoManager.Instance.PlayerInfo.Level.ToString();
        this.InitExp();
        this.RefreshDailyMission();
        this._gateList = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetSortList();
        base.StartCoroutine(this.RefreshTable());
    }

    /// <summary>
    /// Removes the ready effect, then loads the collect effect, places it under the gold panel and
    /// runs it from mGoldStartPos to mGoldEndPos. After the effect's play time, ShowGoldHitEffect
    /// credits the coins, and the collect effect is destroyed two seconds later.
    /// </summary>
    private IEnumerator ShowGoldFlyEffect()
    {
        if (this.mEffectGoldReady != null)
        {
            UnityEngine.Object.Destroy(this.mEffectGoldReady);
            this.mEffectGoldReady = null;
        }
        AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync("pkg_effect_gold", "EffectGoldCollect", typeof(GameObject));
        if (request == null)
        {
            yield break;
        }
        yield return base.StartCoroutine(request);
        GameObject collectEffect = UnityEngine.Object.Instantiate<GameObject>(request.GetAsset<GameObject>());
        collectEffect.transform.parent = this._ui.mPanelOnGold.transform;
        collectEffect.transform.localScale = Vector3.one;
        collectEffect.transform.localPosition = Vector3.zero;
        collectEffect.transform.localEulerAngles = Vector3.zero;
        collectEffect.SetActive(true);
        EffectGoldCollectManager collectManager = collectEffect.GetComponent<EffectGoldCollectManager>();
        // Adds the manager when the prefab lacks one.
        if (collectManager == null)
        {
            collectManager = collectEffect.AddComponent<EffectGoldCollectManager>();
        }
        collectManager.Init(this._ui.mGoldStartPos, this._ui.mGoldEndPos, this._ui.mPanelOnGold, null);
        collectManager.Show();
        this.mIsFirstGoldHit = false;
        yield return new WaitForSeconds(collectManager.GetPlayTime());
        this.ShowGoldHitEffect();
        yield return new WaitForSeconds(2f);
        UnityEngine.Object.Destroy(collectEffect);
    }

    private IEnumerator ShowGoldReadyEffect()
    {
        AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync("pkg_effect_gold", "EffectGoldReady", typeof(GameObject));
        if (request == null)
        {
            yield break;
        }
        yield return base.StartCoroutine(request);
        // Checked again after the load, since this coroutine may be started again before an
        // earlier load ends; only the first one to finish creates the effect.
        if (this.mEffectGoldReady != null)
        {
            yield break;
        }
        this.mEffectGoldReady = UnityEngine.Object.Instantiate<GameObject>(request.GetAsset<GameObject>());
        // Placed at mGoldStartPos, where the collect flight later begins.
        this.mEffectGoldReady.transform.parent = this._ui.mGoldStartPos;
        this.mEffectGoldReady.transform.localScale = Vector3.one;
        this.mEffectGoldReady.transform.localPosition = Vector3.zero;
        this.mEffectGoldReady.transform.localEulerAngles = Vector3.zero;
        this.mEffectGoldReady.SetActive(true);
        UIManager.Instance.ChangeRenderQueueContinue(this.mEffectGoldReady, this._ui.mPanelOnMachine);
    }

    /// <summary>
    /// Runs when the collected coins arrive. The first hit after a collect adds the hourly bonus
    /// coins and sends the gold message; later hits only play the effect.
    /// </summary>
    private void ShowGoldHitEffect()
    {
        // Loaded synchronously, unlike the other effects, and placed under mGoldEndPos, where the
        // coins arrive.
        GameObject original = AssetBundleManager.Instance.LoadAssetSync<GameObject>("pkg_effect_gold", "EffectGoldHit", typeof(GameObject));
        GameObject effect = UnityEngine.Object.Instantiate<GameObject>(original);
        effect.transform.parent = this._ui.mGoldEndPos;
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localEulerAngles = Vector3.zero;
        effect.SetActive(true);
        if (!this.mIsFirstGoldHit)
        {
            this.mIsFirstGoldHit = true;
            PlayerInfoManager.Instance.PlayerInfo.AddGold(PlayerInfoManager.Instance.PlayerInfo.GetHourBonusValue());
            this.facade.SendMessageCommand("gold", string.Empty);
        }
        // WaitAMoment destroys the hit effect after one second.
        base.StartCoroutine(this.WaitAMoment(effect));
    }

    private IEnumerator WaitAMoment(GameObject obj)
    {
        yield return new WaitForSeconds(1f);
        UnityEngine.Object.Destroy(obj);
    }
}
