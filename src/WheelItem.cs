/*
 * Draws one wheel symbol icon. Init loads the symbol's textures into a per-item material, applies
 * gate-specific colours and leaves the icon in its normal look. Each visual state is a fixed set
 * of material flag writes. A state can be changed directly through ShowState, which ignores a
 * repeat of the recorded imgType. It can also be changed through broadcast messages whose body is
 * a wheel id, and these affect only items whose parentId matches. ShowState and the messages both
 * need Init to have run, since the Play methods read mSymbol.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

public class WheelItem : AppView
{
    public enum ImgType
    {
        Normal,//普通
        Blink,//闪电
        Bright,//高亮
        Blur,//模糊
        Flow,//流光
        Black,//变黑
        Flash,//闪光
    }

    public enum FlowType
    {
        All,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Null until Init. The three getters guard against that, but PlayNormal and PlayBlink read it
    /// directly.
    /// </summary>
    Symbol mSymbol;

    MeshRenderer mr;
    Color normalColor = new Color(0.78f, 0.78f, 0.78f, 1f);
    Color respinColor = new Color(0.66f, 0.66f, 0.66f, 1f);
    Shader iconShader;
    /// <summary>
    /// This starts at Normal, the first enum value. A ShowState(Normal) straight after Init
    /// therefore returns early, which is fine because Init already calls PlayNormal.
    /// </summary>
    ImgType imgType;
    /// <summary>
    /// The wheel id passed to Init. Message bodies are compared against it.
    /// </summary>
    int parentId;
    void Awake()
    {
        mr = GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        // Listening only while enabled means disabled items, including those Init deactivates for
        // symbol id 0, ignore wheel messages.
        RegisterMessage(this, MessageList);
    }

    void OnDisable()
    {
        RemoveMessage(this, MessageList);
    }

    List<string> MessageList
    {
        get
        {
            // A new list is built on each access, so registration and removal each receive their
            // own copy of the same five names.
            List<string> messageList = new List<string>();
            messageList.Add("wheel_item_show");
            messageList.Add("wheel_item_hide");
            messageList.Add("wheel_item_blur");
            messageList.Add("wheel_item_black");
            messageList.Add("wheel_item_normal");
            return messageList;
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        object body = message.Body;
        // The body is parsed before the switch, so every message needs a body whose text is an
        // integer; otherwise int.Parse throws. For example, body 3 changes only items with
        // parentId 3.
        int id = int.Parse(body.ToString());
        switch (name)
        {
            case "wheel_item_show":
                if (id == parentId)
                {
                    mr.enabled = true;
                }
                break;
            case "wheel_item_hide":
                if (id == parentId)
                {
                    mr.enabled = false;
                }
                break;
            case "wheel_item_blur":
                if (id == parentId)
                {
                    // Message-driven states bypass ShowState's early return but record imgType, so
                    // a later ShowState of another state is not skipped.
                    imgType = ImgType.Blur;
                    PlayBlur();
                }
                break;
            case "wheel_item_black":
                if (id == parentId)
                {
                    imgType = ImgType.Black;
                    PlayBlack();
                }
                break;
            case "wheel_item_normal":
                if (id == parentId)
                {
                    imgType = ImgType.Normal;
                    PlayNormal();
                }
                break;
        }
    }

    public void ItemShow()
    {
        mr.enabled = true;
    }

    public void ItemHide()
    {
        mr.enabled = false;
    }

    public string GetName()
    {
        if (mSymbol != null)
        {
            return mSymbol.name;
        }
        return string.Empty;
    }

    public int GetID()
    {
        if (mSymbol != null)
        {
            return mSymbol.id;
        }
        // Before Init this returns 0, which is the same value as a symbol whose id is 0.
        return 0;
    }

    public Symbol GetSymbol()
    {
        if (mSymbol != null)
        {
            return mSymbol;
        }
        return null;
    }

    public void Init(Symbol symbol, int wheelID)
    {
        // Awake has not run yet if Init is called on an inactive object, so the renderer is
        // fetched here in that case.
        if(mr == null)
        {
            mr = GetComponent<MeshRenderer>();
        }
        mSymbol = symbol;
        //指定进入轮盘的id
        parentId = wheelID;
        if (symbol.id == 0)
        {
            // This hides the whole object, but setup below still continues.
            gameObject.SetActive(false);
        }

        iconShader = Shader.Find(DataMgr.GetEffect().shaderName.section);
        mr.material.shader = iconShader;

        // Assets are loaded by the symbol's pic name plus suffixes. For example, pic "a" loads
        // "a", "a_model" and "a_mh".
        Texture origindiffuse = WheelMgr.LoadAsset<Texture2D>(mSymbol.pic, typeof(Texture2D));
        Texture modelial = WheelMgr.LoadAsset<Texture2D>(mSymbol.pic + "_model", typeof(Texture2D));
        Texture originmh = WheelMgr.LoadAsset<Texture2D>(mSymbol.pic + "_mh", typeof(Texture2D));
        //图标滚动流光
        Texture lighth = WheelMgr.LoadAsset<Texture2D>(DataMgr.GetEffect().textureName.lighth, typeof(Texture2D));
        Texture lightv = WheelMgr.LoadAsset<Texture2D>(DataMgr.GetEffect().textureName.lightv, typeof(Texture2D));
        mr.material.SetColor("_blinkcolor", normalColor);
        // Only gates 21 and 22 override the two colour properties. Other gates keep the material's
        // values.
        switch (DataMgr.CurGateID)
        {
            case 21:
                mr.material.SetColor("_color_1", new Color(0.1f, 0.3f, 0f, 1f));
                mr.material.SetColor("_color_2", new Color(0f, 0.1f, 0f, 1f));
                break;
            case 22:
                mr.material.SetColor("_color_1", new Color(0.2f, 0f, 0.6f, 1f));
                mr.material.SetColor("_color_2", new Color(0.5f, 0.3f, 0f, 1f));
                break;
        }

        mr.material.SetTexture("_origindiffuse", origindiffuse);
        mr.material.SetTexture("_originadd", origindiffuse);
        mr.material.SetTexture("_model", modelial);
        mr.material.SetTexture("_originmh", originmh);

        // These are baseline values. The PlayNormal call at the end writes the final resting
        // flags.
        mr.material.SetFloat("_stronglight", (0.7f));
        mr.material.SetFloat("_opencolor", (0f));
        mr.material.SetFloat("_openflash", (0));
        mr.material.SetFloat("_mhlight",(1.5f));
        //不同的关卡有一些图标是不同的
        switch (DataMgr.CurGateID)
        {
            case 4://游龙戏凤
                break;
            case 6://洛神赋
                if (symbol.id == 6)
                {
                    mr.material.SetFloat("_stronglight", 0.87f);
                }
                break;
            case 8://西游释厄
                break;
            case 21://火烈焰
                break;
        }
        PlayNormal();
    }

    public void ShowState(ImgType img)
    {
        // An unchanged state is skipped. Message handlers write imgType themselves, so the two
        // paths stay consistent.
        if (imgType == img)
        {
            return;
        }
        imgType = img;
        switch (imgType)
        {
            case ImgType.Normal:
                PlayNormal();
                break;
            case ImgType.Bright:
                PlayHeightLight();
                break;
            case ImgType.Blink:
                PlayBlink();
                break;
            case ImgType.Flow:
                // Flow always takes the horizontal variant.
                PlayFlow(FlowType.Horizontal);
                break;
            case ImgType.Blur:
                PlayBlur();
                break;
            case ImgType.Black:
                PlayBlack();
                break;
            case ImgType.Flash:
                PlayFlash();
                break;
        }
    }

    /// <summary>
    /// This is the only state that turns on _openmh and _openmha, and it also clears _opencolor.
    /// </summary>
    void PlayBlur()
    {
        mr.material.SetFloat("_stronglight", (0.7f));
        mr.material.SetFloat("_openheightlight", (0));
        mr.material.SetFloat("_openblink", (0));
        mr.material.SetFloat("_openmh", (1));
        mr.material.SetFloat("_openmha", (1));
        mr.material.SetFloat("_openflash", (0));
        mr.material.SetFloat("_opencolor", (0f));
    }

    void PlayBlink()
    {
        // Special icons combine highlight with blink and then apply gate overrides. Gates 16 and
        // 22 add _opencolor, gate 21 swaps blink for _opencolor, gate 27 drops blink, and the
        // other listed gates keep the defaults.
        if (mSymbol.isSpecialIcon)
        {
            mr.material.SetFloat("_stronglight", (0.7f));
            mr.material.SetColor("_blinkcolor", normalColor);
            mr.material.SetFloat("_openheightlight", (1));
            mr.material.SetFloat("_openmh", (0));
            mr.material.SetFloat("_openmha", (0));
            mr.material.SetFloat("_openflash", (0));
            mr.material.SetFloat("_opencolor", (0f));
            mr.material.SetFloat("_openblink", (1));
            switch (DataMgr.CurGateID)
            {
                case 16://神奇凯蒂猫
                    mr.material.SetFloat("_opencolor", (1f));
                    break;
                case 8://西游释厄
                    break;
                case 19://麻将
                    break;
                case 21://火烈焰
                    mr.material.SetFloat("_openblink", (0));
                    mr.material.SetFloat("_opencolor", (1f));
                    break;
                case 22://东海渔歌
                    mr.material.SetFloat("_opencolor", (1f));
                    break;
                case 26://桃花源
                    break;
                case 27://暗黑萌鬼
                    mr.material.SetFloat("_openblink", (0));
                    break;
            }
        }
        else
        {
            // Non-special icons get blink only. This branch leaves _opencolor as it was.
            mr.material.SetFloat("_stronglight", (0.7f));
            mr.material.SetColor("_blinkcolor", normalColor);
            mr.material.SetFloat("_openheightlight", (0));
            mr.material.SetFloat("_openblink", (1));
            mr.material.SetFloat("_openmh", (0));
            mr.material.SetFloat("_openmha", (0));
            mr.material.SetFloat("_openflash", (0));
        }
    }

    /// <summary>
    /// All three FlowType branches write the same four flags. _stronglight, _openflash and
    /// _opencolor are left as the previous state set them.
    /// </summary>
    void PlayFlow(FlowType type = FlowType.All)
    {
        switch (type)
        {
            case FlowType.Horizontal:
                mr.material.SetFloat("_openheightlight", (1));
                mr.material.SetFloat("_openblink", (0));
                mr.material.SetFloat("_openmh", (0));
                mr.material.SetFloat("_openmha", (0));
                break;
            case FlowType.Vertical:
                mr.material.SetFloat("_openheightlight", (1));
                mr.material.SetFloat("_openblink", (0));
                mr.material.SetFloat("_openmh", (0));
                mr.material.SetFloat("_openmha", (0));
                break;		
			case FlowType.All:
				mr.material.SetFloat("_openheightlight", (1));
				mr.material.SetFloat("_openblink", (0));
				mr.material.SetFloat("_openmh", (0));
				mr.material.SetFloat("_openmha", (0));
				break;
        }		
    }

    void PlayNormal()
    {
        // Special icons rest in the highlight look, so Normal and Bright look the same for them.
        if (mSymbol.isSpecialIcon)
        {
            PlayHeightLight();
        }
        else
        {
            // This branch does not write _opencolor. Only Init, PlayBlur and special-icon
            // PlayBlink set that flag.
            mr.material.SetFloat("_stronglight", (0.7f));
            mr.material.SetFloat("_openheightlight", (0));
            mr.material.SetFloat("_openblink", (0));
            mr.material.SetFloat("_openmh", (0));
            mr.material.SetFloat("_openmha", (0));
            mr.material.SetFloat("_openflash", (0));
        }
    }

    void PlayBlack()
    {
        mr.material.SetFloat("_openheightlight", (0));
        mr.material.SetFloat("_openblink", (0));
        mr.material.SetFloat("_openmh", (0));
        mr.material.SetFloat("_openmha", (0));
        // This state darkens by lowering _stronglight to 0.6 from the 0.7 used elsewhere, with
        // every effect flag off.
        mr.material.SetFloat("_stronglight", (0.6f));
        mr.material.SetFloat("_openflash", (0));
    }

    void PlayHeightLight()
    {
        // This is the only Play method that checks for a missing renderer.
        if (mr != null)
        {
            mr.material.SetFloat("_stronglight", (0.7f));
            mr.material.SetFloat("_openheightlight", (1));
            mr.material.SetFloat("_openblink", (0));
            mr.material.SetFloat("_openmh", (0));
            mr.material.SetFloat("_openmha", (0));
            mr.material.SetFloat("_openflash", (0));
        }
    }

    void PlayFlash()
    {
        mr.material.SetFloat("_stronglight", (0.7f));
        mr.material.SetFloat("_openheightlight", (0));
        mr.material.SetFloat("_openblink", (0));
        mr.material.SetFloat("_openmh", (0));
        mr.material.SetFloat("_openmha", (0));
        // This is the only state that sets _openflash to 1.
        mr.material.SetFloat("_openflash", (1));
    }
}
