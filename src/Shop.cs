/*
 * Defines the inspector-wired components for the coin store, a store item row, the
 * purchase-complete popup, the VIP level-up popup and an update progress panel. Each one only
 * holds references to NGUI widgets, tweens and a few tunable numbers, so the values come from
 * scene or prefab setup rather than from code. The only behaviour is UIUpdate.Reset, which blanks
 * its labels and empties its slider.
 */
using System.Collections.Generic;
using Data;
using LuaFramework;
using UnityEngine;

public class UIStore : MonoBehaviour 
{
    public GameObject _btnClose;

    public TweenScale _tweenScale;

    public UISprite _spCurVip;
    public UILabel _labelCurVip;

    public UISprite _spNextVip;
    public UILabel _labelNextVip;

    public UILabel _labelProgress;
    public UILabel _labelProgressBase;
    public UISprite _spProgress;

    public GameObject _btnBuy;

    /// <summary>
    /// These defaults apply only until a value is serialized on the component in the Inspector,
    /// which then takes precedence.
    /// </summary>
    public float _timeAnimProgress = 1.0f;

    public float _timeAnimSwitch = 0.3f;

    public int _defaultSelectItem = 3;


    public List<UIStoreItem> _itemList = new List<UIStoreItem>();
}

public class UIStoreBuyFinish : MonoBehaviour 
{
    public UILabel _labelCoins;

    public UILabel _labelVipPoint;

    public GameObject _btnOk;

    public TweenScale _tweenScale;
}

public class UIStoreItem : MonoBehaviour
{
    public UILabel _labelBaseGold;
    public UILabel _labelAddPercent;
    public UILabel _labelAddType;

    public UILabel _labelVipPoint;

    public UILabel _labelTotalGold;

    public UILabel _labelPrice;


    public GameObject _signSelect;

    public GameObject _btnBg;
}

public class UIUpdate :MonoBehaviour
{
    public UILabel _labelTitle;
    public UISlider _slider;
    public UILabel _labelProgress;

    /// <summary>
    /// The name matches Unity's editor Reset message, so besides explicit calls the editor also
    /// runs this when the component is added or reset, and the three widget references must already
    /// be assigned then.
    /// </summary>
    public void Reset()
    {
        _labelTitle.text = string.Empty;
        _slider.value = 0;
        _labelProgress.text = string.Empty;
    }
}


public class UIVipLevelUp : MonoBehaviour
{
    public UISprite _spIcon;

    public UILabel _labelDailyBonus;
    public UILabel _labelHourlyBonus;
    public UILabel _labelCoinBonus;

    public GameObject _btnOk;

    public TweenScale _tweenScale;
}
