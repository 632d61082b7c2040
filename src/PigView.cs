/*
 * Runs the piggy bank dialog. It shows the saved gold, VIP points and price, buys the bank through
 * an in-app purchase, and then lets the player tap the pig through a series of loaded frames until
 * it breaks. AfterShowUI registers for store messages and calls Init, which looks up every child
 * object before any other method touches them. A "store_buy_success" message starts the frame load
 * and HideInterface, taps on the pig drive ChangeSpriteAnimation, and the last tap runs
 * PlayAnimation, which lets the dialog close again. Closing runs OnFinishedPig, which grants gold
 * only when isPay was set by the purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PigView : AppView,IUIView
{ 
    /// <summary>
    /// Texture the pig had before any frame swap. OnFinishedPig puts it back, so the next opening
    /// starts from the intact pig.
    /// </summary>
    private Texture tempFirstPigTex;  
    private LuaFramework.Manager.UIManager.UINode rootNode;
    private List<Texture2D> texAnimationList = new List<Texture2D>();
    private UILabel saveGold;
    private UITexture texPigAnimation;
    private GameObject closeBtn;
    private GameObject breakBtn;
    private GameObject changeBtn;
    private GameObject moreFree;
    private GameObject value;
    private GameObject breakNow;
    private GameObject saved;
    private GameObject mFinishGold;
    private GameObject vipPoints;
    private GameObject maxCapacity;
    private GameObject TapToBreak;
    private GameObject KeepTapping;
    private GameObject pigAnimation;
    private GameObject finger;
    private GameObject gold_star1;
    private GameObject pigLightEffect;
    private GameObject pigLightFrame; 
    private GameObject gold_star2;
    private TweenScale pigTween;
    AssetBundles.AssetBundleLoadAssetOperation request;
    private string[] sArray;
    private long gold;
    private int vip;
    /// <summary>
    /// Frame currently shown from texAnimationList. ChangeSpriteAnimation advances it, and
    /// GetPigTexture sets it back to 0 once every frame has loaded.
    /// </summary>
    private int index;
    /// <summary>
    /// Number of frames, copied from pigInfo when loading starts. The frame at index texCount - 1
    /// is the one on which the next tap breaks the pig.
    /// </summary>
    private int texCount;
    /// <summary>
    /// Set only by a successful purchase and cleared once the reward is shown, so closing without
    /// buying grants nothing.
    /// </summary>
    private bool isPay;
    /// <summary>
    /// Gates the close button. It is true before purchase and after the break animation, and false
    /// from purchase until then and once closing starts, so OnFinishedPig runs once.
    /// </summary>
    private bool isClose;
    /// <summary>
    /// True once the purchase has hidden the panels. It tells the close handler which hint label is
    /// currently showing.
    /// </summary>
    private bool isTap;
    /// <summary>
    /// True once the break animation has faded the keep-tapping hint, so closing does not fade it a
    /// second time.
    /// </summary>
    private bool isKeep;
    /// <summary>
    /// Taps on the pig advance frames only while this is true, which is from HideInterface until
    /// the breaking tap.
    /// </summary>
    private bool isChange;
    Data.PigInfo pigInfo;
    public void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node)
    {

    }

    public void AfterShowUI(LuaFramework.Manager.UIManager.UINode node)
    {
        // Paired with RemoveMessage in BeforeCloseUI; both calls get the same two names from
        // MessageList.
        RegisterMessage(this, MessageList);
        rootNode = node;
        Init();
    }

    public void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {
        RemoveMessage(this, MessageList);
    }

    public void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node)
    {

    }
    public void Init()
    {  
        // FindComponent must run first, because every later step reads the objects and pigInfo
        // that it fills.
        FindComponent();
        PigGoldIsFull();
        // Before a purchase, closing is allowed and no tap has faded either hint label.
        isClose = true;
        isTap = false;
        isKeep = false;
        float price = pigInfo.pigCost;
        PigValueIsTarget();
        ShowInterface();
        value.transform.FindChild("gold").GetComponent<UILabel>().text = "A $" + PlayerInfoManager.Instance.PlayerInfo.mPigInfo.GetDollarShow().ToString();
        breakNow.transform.FindChild("breaknow").GetComponent<UILabel>().text = "$" + price.ToString();
        LuaFramework.Util.AddClick(closeBtn, this.OnClickEvent, "close");
        LuaFramework.Util.AddClick(changeBtn, this.OnClickEvent, "change");
        LuaFramework.Util.AddClick(breakBtn, this.OnClickEvent, "break");
        // The panel starts at zero scale and grows in. OnFinishedPig plays the same tween in
        // reverse to shrink it out.
        pigTween.gameObject.SetActive(true);
        pigTween.transform.localScale=Vector3.zero;
        pigTween.PlayForward();
    }
    /// <summary>
    /// Loads frames pigAnimation_pig_1 up to pigAnimation_pig_N from the pkg_image_pig bundle one
    /// after another, appending each to texAnimationList. For example, texCount 3 loads _1, _2 and
    /// _3 into slots 0 to 2. If a load request cannot be created, the coroutine stops there without
    /// setting the first frame. When all frames load, index returns to 0 and frame 0 is shown.
    /// </summary>
    private IEnumerator GetPigTexture(string[] sArray, AssetBundles.AssetBundleLoadAssetOperation request)
    {
        string abName = "pkg_image_pig";
        string assetName = "pigAnimation_pig_";
        texCount = pigInfo.texCount;
        for (int i = 1; i <= texCount; i++)
        {
            request = AssetBundles.AssetBundleManager.Instance.LoadAssetAsync(abName, assetName + i, typeof(Texture2D));    
            if (request == null)
                yield break;
            // Waits for this asset before requesting the next one, so list order matches frame
            // numbers.
            yield return StartCoroutine(request);
            Texture2D tex = request.GetAsset<Texture2D>();
            texAnimationList.Add(tex);
        }
        index = 0;
        texPigAnimation.mainTexture = texAnimationList[index];
    }
    /// <summary>
    /// Resolves every widget by its path under the root node and reads the pig data. Gold and VIP
    /// points are captured here once, so both the labels and the later reward use the values from
    /// when the dialog opened.
    /// </summary>
    private void FindComponent()
    {   
        saved = rootNode.transform.FindChild("Panel/pigtween/saved").gameObject;
        value = rootNode.transform.FindChild("Panel/pigtween/value").gameObject;
        breakNow = rootNode.transform.FindChild("Panel/pigtween/break").gameObject;
        vipPoints = rootNode.transform.FindChild("Panel/pigtween/vipponits").gameObject;
        moreFree = rootNode.transform.FindChild("Panel/pigtween/morefree").gameObject;
        saveGold = rootNode.transform.FindChild("Panel/pigtween/saved/Label").GetComponent<UILabel>();
        mFinishGold = rootNode.transform.FindChild("Panel/pigtween/pig_effect/LabelFinish").gameObject;
        closeBtn = rootNode.transform.FindChild("Panel/pigtween/close_btn").gameObject;
        breakBtn = rootNode.transform.FindChild("Panel/pigtween/break/breaknow_btn").gameObject;
        changeBtn = rootNode.transform.FindChild("Panel/pigtween/pig_animation/pig_static").gameObject;
        maxCapacity = rootNode.transform.FindChild("Panel/pigtween/vipponits/maxcapacity").gameObject;
        TapToBreak = rootNode.transform.FindChild("Panel/pigtween/pig_animation/Label1").gameObject;
        KeepTapping = rootNode.transform.FindChild("Panel/pigtween/pig_animation/Label2").gameObject;
        pigAnimation = rootNode.transform.FindChild("Panel/pigtween/pig_animation/animation").gameObject;
        finger = rootNode.transform.FindChild("Panel/pigtween/pig_animation/finger").gameObject;
        gold_star1=rootNode.transform.FindChild("Panel/pigtween/gold_star1").gameObject;
        gold_star2 = rootNode.transform.FindChild("Panel/pigtween/pig_animation/gold_star2").gameObject;
        pigLightFrame = rootNode.transform.FindChild("Panel/pigtween/piggybank_frame").gameObject;
        pigLightEffect = rootNode.transform.FindChild("Panel/pigtween/pig_effect").gameObject;
        pigTween = rootNode.transform.FindChild("Panel/pigtween").GetComponent<TweenScale>();
        pigInfo =PlayerInfoManager.Instance.PlayerInfo.mPigInfo.mBaseInfo;
        // The tappable pig object also carries the texture that the animation frames replace.
        texPigAnimation = changeBtn.GetComponent<UITexture>();
        tempFirstPigTex = texPigAnimation.mainTexture;
        gold = PlayerInfoManager.Instance.PlayerInfo.mPigInfo.PigGold;
        vip = pigInfo.vipPoints;
        // The same formatted gold goes into the saved label and into the finish label that is
        // revealed at the break.
        saveGold.text = LuaFramework.Util.ConvertToFormatWithOut(gold.ToString());
        mFinishGold.transform.GetComponent<UILabel>().text = LuaFramework.Util.ConvertToFormatWithOut(gold.ToString());
        vipPoints.transform.GetComponent<UILabel>().text = "+" + vip.ToString() + " VIP POINTS";
    }
    /// <summary>
    /// Dispatches on the string registered with each button in Init.
    /// </summary>
    private void OnClickEvent(GameObject go, object param)
    {
        switch (param.ToString())
        {
            case "close":
                // Ignored while isClose is false, though the click sound below still plays.
                if (isClose)
                {
                // Fades whichever hint is showing: the tap-to-break label before purchase, or the
                // keep-tapping label after purchase unless the break has already faded it.
                if (isTap)
                {
                    if(!isKeep)
                    {
                        KeepTapping.transform.GetComponent<TweenAlpha>().PlayReverse();

                    }
                }
                else
                {
                    TapToBreak.transform.GetComponent<TweenAlpha>().PlayReverse();
                }
                    OnFinished();
                }
                MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
                break;
            case "change":
                ChangeSpriteAnimation();
                // Every tap on the pig hides the finger pointer, even when no frame advances.
                finger.SetActive(false);
                break;
            case "break":
                MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
                // Only starts the store purchase. The result arrives later as a store message
                // handled in OnMessage.
                GoPay();
                break;
        }
    }
    /// <summary>
    /// Opens the completion dialog, initialised with the gold and VIP points captured in
    /// FindComponent, and then credits those amounts to the player.
    /// </summary>
    private void ShowSuccess()
    {
        LuaFramework.Manager.UIManager.Instance.ShowUIOld("UI_Coinsshop_Complete",LuaFramework.Manager.UIDepthType.Default,false,(node)=> { (node.View as StoreBuyFinishView).Init(gold, vip, false); }, false);
        PlayerInfoManager.Instance.PlayerInfo.mPigInfo.AddGold(gold,vip);
    }
    private void ChangeSpriteAnimation()
    {
        // isChange is false before purchase and after the breaking tap, so taps at those times do
        // nothing.
        if (isChange)
        {
        // On the last frame the tap starts the break instead of advancing. With texCount 5, taps
        // advance index 0 to 4 and the fifth further tap breaks. A frame not loaded yet is not
        // shown, but the tap still counts.
        if (index == texCount - 1)
        {
            isChange = false;
            StartCoroutine(PlayAnimation());
        }
        else
        {
            MusicMgr.PlaySoundEffect("pkg_sound_common/pig_split");
            // Gives a short press-down bounce for each tap that advances a frame.
            StartCoroutine(WaitAndWait());
            index++;
            if (index < texAnimationList.Count)
            {
                texPigAnimation.mainTexture = texAnimationList[index];
            }
        }
        }
        else
        {
            return;  
        }
    }
    /// <summary>
    /// Starts the close sequence once. Clearing isClose blocks repeat clicks while the sequence
    /// runs.
    /// </summary>
    private void OnFinished()
    {
        if (isClose)
        { 
            StartCoroutine(OnFinishedPig());
            isClose = false;
        }
    }
    /// <summary>
    /// Switches from the purchase layout to the tapping stage. It hides the price panels and the
    /// close button, fades out the tap-to-break hint, shows the finger and enables frame taps. The
    /// keep-tapping hint appears half a second later through WaitLabel.
    /// </summary>
    private void HideInterface()
    {
        closeBtn.SetActive(false);
        saved.SetActive(false);
        value.SetActive(false);
        breakNow.SetActive(false);
        vipPoints.SetActive(false);
        moreFree.SetActive(false);
        gold_star1.SetActive(false);
        pigLightFrame.SetActive(false);
        TapToBreak.transform.GetComponent<TweenAlpha>().PlayReverse();
        isTap = true;
        finger.SetActive(true);
        isChange = true;
        StartCoroutine(WaitLabel());
    }
    /// <summary>
    /// Sets the pre-purchase layout and undoes what a previous break changed. The seven pig pieces
    /// are reactivated while their parent stays hidden, the static pig is shown again, and the
    /// finish label, light effect and second stars are hidden.
    /// </summary>
    private void ShowInterface()
    {
        saved.SetActive(true);
        breakNow.SetActive(true);
        vipPoints.SetActive(true);
        moreFree.SetActive(true);
        TapToBreak.SetActive(true);
        TapToBreak.transform.GetComponent<TweenAlpha>().PlayForward();
        changeBtn.SetActive(true);
        gold_star1.SetActive(true);
        gold_star2.SetActive(false);
        mFinishGold.SetActive(false);
        pigLightFrame.SetActive(true);
        pigLightEffect.SetActive(false);
        finger.SetActive(false);
        // Covers pig1 to pig7; OnFinishedPig hides the same seven pieces.
        for (int j = 1; j < 8; j++)
        {
            pigAnimation.transform.FindChild("pig" + j).gameObject.SetActive(true);
        }
        KeepTapping.SetActive(false);
        pigAnimation.SetActive(false);
    }
    private void GoPay()
    {
        APIMgr.PayInApp(pigInfo.buyKey);
    }
    /// <summary>
    /// Shows the max-capacity mark only when the bank's gold has reached its limit.
    /// </summary>
    private void PigGoldIsFull()
    {
        if (PlayerInfoManager.Instance.PlayerInfo.mPigInfo.IsGoldLimit)
        {
            maxCapacity.SetActive(true);
        }
        else
        {
            maxCapacity.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the value panel when IsTarget1 is true and shows it otherwise.
    /// </summary>
    private void PigValueIsTarget()
    {
        if (PlayerInfoManager.Instance.PlayerInfo.mPigInfo.IsTarget1)
        {
            value.SetActive(false);    
        }
        else
        {
            value.SetActive(true);      
        }
    }
    /// <summary>
    /// Break sequence after the last frame. It fades the keep-tapping hint, shakes the pig for half
    /// a second, then swaps the pig for the burst pieces and brings in the gold label. Closing is
    /// re-enabled, and the close button shown, one second after that.
    /// </summary>
    private IEnumerator PlayAnimation()
    {  
        KeepTapping.transform.GetComponent<TweenAlpha>().PlayReverse();
        isKeep = true;
        changeBtn.transform.GetComponent<TweenScale>().PlayForward();
        MusicMgr.PlaySoundEffect("pkg_sound_common/pig_shake"); 
        yield return new WaitForSeconds(0.5f);
        // Stops the shake tween wherever it is after 0.5 seconds. OnFinishedPig later resets the
        // pig's scale to one.
        changeBtn.transform.GetComponent<TweenScale>().enabled = false;
        MusicMgr.PlaySoundEffect("pkg_sound_common/pig_boom");
        pigAnimation.SetActive(true);
        changeBtn.SetActive(false);
        gold_star2.SetActive(true);
        pigLightEffect.SetActive(true);  
        mFinishGold.SetActive(true);
        // The label starts from zero scale at the local origin before its scale and position
        // tweens play.
        mFinishGold.transform.localScale = Vector3.zero;
        mFinishGold.transform.localPosition = Vector3.zero;
        mFinishGold.transform.GetComponent<TweenScale>().PlayForward();
        mFinishGold.transform.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1f);
        isClose = true;
        closeBtn.SetActive(true);
    }
    /// <summary>
    /// Close sequence. It hides the burst pieces, shrinks the panel over 0.3 seconds, and resets
    /// tweens, scale and texture for the next opening. It then closes the UI_Piggybank node and,
    /// only after a purchase, shows the reward.
    /// </summary>
    private IEnumerator OnFinishedPig()
    {
        for (int i = 1; i < 8; i++)
        {
            pigAnimation.transform.FindChild("pig" + i).gameObject.SetActive(false);
        }
        pigLightEffect.SetActive(false);
        pigTween.PlayReverse();
        yield return new WaitForSeconds(0.3f);
        mFinishGold.transform.GetComponent<TweenScale>().ResetToBeginning();
        mFinishGold.transform.GetComponent<TweenPosition>().ResetToBeginning();
        pigAnimation.SetActive(false);
        changeBtn.transform.localScale = Vector3.one;
        LuaFramework.Manager.UIManager.Instance.Close("UI_Piggybank",false);
        texPigAnimation.mainTexture = tempFirstPigTex;
        // isPay is cleared so that each purchase grants its reward once.
        if (isPay)
        {
            ShowSuccess();
            isPay = false;
        }
    }
    /// <summary>
    /// Shrinks the pig to 95 percent for 0.05 seconds as tap feedback.
    /// </summary>
    private IEnumerator WaitAndWait()
    {
        changeBtn.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        yield return new WaitForSeconds(0.05f);
        changeBtn.transform.localScale = Vector3.one;
    }
    private IEnumerator WaitLabel()
    {
        yield return new WaitForSeconds(0.5f);
        KeepTapping.SetActive(true);
        KeepTapping.transform.GetComponent<TweenAlpha>().PlayForward();
    }
    /// <summary>
    /// A failed purchase is only logged and leaves the dialog as it was. A success blocks closing,
    /// marks the purchase for the reward, starts loading the frames and switches to the tapping
    /// stage.
    /// </summary>
    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;
        switch (name)
        {
            case "store_buy_failed":
                MyLog.d("StoreView", "buy failed");
                break;
            case "store_buy_success":
                isClose = false;
                isPay = true;
                // Frames keep arriving in the background while HideInterface has already enabled
                // taps.
                StartCoroutine(GetPigTexture(sArray, request));
                HideInterface();
                break;
        }
    }
    /// <summary>
    /// Builds a new list on each read, holding the two store message names this view handles.
    /// </summary>
    List<string> MessageList
    {
        get
        {
            var msgList = new List<string>();
            msgList.Add("store_buy_success");
            msgList.Add("store_buy_failed");
            return msgList;
        }
    }
}
