/*
 * Drives a settings panel. After the UI manager shows the node, Init looks up child objects by
 * path and wires every button to one click handler keyed by a string. It also fills the account
 * labels and draws the sound and music switches from the player info. Opening and closing share
 * one scale tween: opening plays it forward from near zero, and closing sets isClose and plays it
 * backward so the tween's finish callback closes the panel. Toggles keep the player info flag, the
 * audio manager and the switch graphic in step.
 */
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;
using UINode = LuaFramework.Manager.UIManager.UINode;

public class SetView : AppView, IUIView
{
    private UINode rootNode;
    private GameObject closeBtn;
    private GameObject soundBtn;
    private GameObject musicBtn;
    private GameObject contactBtn;
    private GameObject evalateBtn;
    private GameObject facebookHead;
    private GameObject facebookUdId;
    private GameObject facebookId;
    private GameObject setBgMusicOn;
    private GameObject setBgSoundOn;
    private TweenScale tweenScale;

    public SetView()
    {
    }

    private bool isClose; //表示正在关闭
    private TweenPosition musicTween;
    private TweenPosition soundTween;

    public void BeforeShowUI(UINode node)
    {
        
    }

    /// <summary>
    /// rootNode must be stored before Init runs, because every lookup in Init starts from it.
    /// </summary>
    public void AfterShowUI(UINode node)
    {
        this.rootNode = node;
        this.Init();
    }

    public void BeforeCloseUI(UINode node)
    {
    }

    public void AfterCloseUI(UINode node)
    {
    }

    /// <summary>
    /// Children are found by fixed hierarchy paths, so renaming or moving any of these objects
    /// breaks the matching lookup. Each button passes its own string to OnClickEvent, which
    /// switches on that string.
    /// </summary>
    public void Init()
    {
        this.closeBtn = this.rootNode.transform.FindChild("content/top/button_close").gameObject;
        this.musicBtn = this.rootNode.transform.FindChild("content/middle/music/set_frame_offandon").gameObject;
        this.soundBtn = this.rootNode.transform.FindChild("content/middle/sound/set_frame_offandon").gameObject;
        this.contactBtn = this.rootNode.transform.FindChild("content/bottom/contact").gameObject;
        this.evalateBtn = this.rootNode.transform.FindChild("content/bottom/rate").gameObject;
        this.setBgMusicOn = this.rootNode.transform.FindChild("content/middle/music/set_bg_offandon").gameObject;
        this.setBgSoundOn = this.rootNode.transform.FindChild("content/middle/sound/set_bg_offandon").gameObject;
        this.tweenScale = this.rootNode.transform.FindChild("content").GetComponent<TweenScale>();

        this.musicTween = rootNode.transform.FindChild("content/middle/music/set_onandoffbutton").GetComponent<TweenPosition>();
        this.soundTween = rootNode.transform.FindChild("content/middle/sound/set_onandoffbutton").GetComponent<TweenPosition>();

        this.facebookHead = rootNode.transform.FindChild("content/top/set_photo").gameObject;
        this.facebookUdId = rootNode.transform.FindChild("content/top/udId").gameObject;
        this.facebookId = rootNode.transform.FindChild("content/top/facebookId").gameObject;

        Util.AddClick(this.closeBtn, this.OnClickEvent, "close");
        Util.AddClick(this.musicBtn, this.OnClickEvent, "music");
        Util.AddClick(this.soundBtn, this.OnClickEvent, "sound");
        Util.AddClick(this.contactBtn, this.OnClickEvent, "contact");
        Util.AddClick(this.evalateBtn, this.OnClickEvent, "evalate");

        // When logged in, the avatar texture is fetched by the stored id and the id is shown.
        // Otherwise the id label shows "--" and the avatar is left as it is. The udid label below
        // is filled in both cases.
        if (PlayerInfoManager.Instance.PlayerInfo.IsLogin)
        {
            string fbId = PlayerInfoManager.Instance.PlayerInfo._gateInfo.FacebookID;

            this.facebookHead.transform.GetComponent<UITexture>().mainTexture = PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetTextureById(fbId);
            facebookId.transform.GetComponent<UILabel>().text = fbId;
        }

        else
        {
            facebookId.transform.GetComponent<UILabel>().text = "--";
        }

        facebookUdId.transform.GetComponent<UILabel>().text = PlayerInfoManager.Instance.PlayerInfo.Udid;

        // The switches are drawn from the saved flags, so the panel opens matching the current
        // audio state.
        this.ShowSoundState(PlayerInfoManager.Instance.PlayerInfo.SoundOn);
        this.ShowMusicState(PlayerInfoManager.Instance.PlayerInfo.MusicOn);

        // isClose must be false before ShowUI, because OnAlphaFinished treats true as the request
        // to close the panel.
        this.isClose = false;
        this.ShowUI();
    }

    private void ShowUI()
    {    
        this.OnAlphaFinished();
    }

    /// <summary>
    /// Only starts the reverse scale. The actual close happens in the tween's finish callback,
    /// which reaches OnAlphaFinished with isClose already true.
    /// </summary>
    private void CloseUI()
    {        
        this.tweenScale.PlayReverse();
    }

    /// <summary>
    /// Serves both directions. With isClose false it opens the panel: it shrinks content to 0.001
    /// on x and y, activates it and plays the scale forward. With isClose true it closes the UI_Set
    /// node. Registering OnScalseFinished on onFinished is what brings the later reverse play back
    /// here.
    /// </summary>
    private void OnAlphaFinished()
    {
        if (this.isClose)
        {
            UIManager.Instance.Close("UI_Set", false);
        }
        else
        {
            this.tweenScale.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
            this.tweenScale.gameObject.SetActive(true);

            EventDelegate.Add(this.tweenScale.onFinished, this.OnScalseFinished);
            this.tweenScale.PlayForward();
        }
    }

    /// <summary>
    /// Runs after each play of the scale tween. After opening, isClose is false and nothing
    /// happens; after closing, it routes to OnAlphaFinished to close the panel.
    /// </summary>
    private void OnScalseFinished()
    {
        if (this.isClose)
        {
            this.OnAlphaFinished();
        }
    }

    /// <summary>
    /// On plays the knob tween in reverse and shows the lit background; off plays it forward and
    /// hides that background. ShowMusicState follows the same pattern for the music switch.
    /// </summary>
    private void ShowSoundState(bool show)
    {
        if (show)
        {
            this.soundTween.PlayReverse();
            this.setBgSoundOn.SetActive(true);
        }
            
        else
        {
            this.soundTween.PlayForward();

            this.setBgSoundOn.SetActive(false);
        }

    }

    private void ShowMusicState(bool show)
    {
        if (show)
        {
            this.musicTween.PlayReverse();
            this.setBgMusicOn.SetActive(true);
        }
             
        else
        {
            this.musicTween.PlayForward();
            this.setBgMusicOn.SetActive(false);
        }
    }

    private void OnClickEvent(GameObject go, object param)
    {
        // The click sound is played before the toggle, so it is still heard when this click turns
        // sound effects off.
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        switch (param.ToString())
        {
            case "close":
                this.isClose = true;
                this.CloseUI();
                break;
            case "music":
                // Turning music off stops the background track at once. Turning it on restarts the
                // track only when IsInSection is false, though the flag and the switch are updated
                // either way.
                if(PlayerInfoManager.Instance.PlayerInfo.MusicOn)
                {
                    PlayerInfoManager.Instance.PlayerInfo.MusicOn = false;
                    MusicMgr.CloseBackSound();
                    this.ShowMusicState(false);
                }
                else
                {
                    PlayerInfoManager.Instance.PlayerInfo.MusicOn = true;
                    if (!PlayerInfoManager.Instance.PlayerInfo.IsInSection)
                    {
                        MusicMgr.OpenBackSound();
                    }

                    
                    this.ShowMusicState(true);

                }
                break;
            case "sound":
                // The saved SoundOn flag decides the direction, so the switch graphic and the
                // audio manager follow the player info.
                if (PlayerInfoManager.Instance.PlayerInfo.SoundOn)
                {
                    MusicMgr.CloseSoundEffect();
                    PlayerInfoManager.Instance.PlayerInfo.SoundOn = false;
                    this.ShowSoundState(false);
                }
                else
                {
                    PlayerInfoManager.Instance.PlayerInfo.SoundOn = true;
                    
                    MusicMgr.OpenSoundEffect();
                    this.ShowSoundState(true);
                }
                break;
            case "contact":
                // Opens a feedback email through APIMgr with a fixed address, subject and body.
                APIMgr.SentEmail("feedback@mail.example", "suggest or bug", "content");
                break;
            case "evalate":
                APIMgr.StoreEval();
                break;
            default:
                break;
        }
    }
   
}
