/*
 * Each slider cell in a table opens a view when clicked. The view is chosen by the item's skip
 * type, which is bound as the click parameter. A click plays the button sound, and the rate-us,
 * store and sales types open their views through UIManager by registered name.
 */
using Data;
using LuaFramework;
using LuaFramework.Manager;
using UnityEngine;

public class UISliderCell : OWTableViewCell
{
    private SliderItem mSliderInfo;
    private UIPanel mPanelTop;

    public void Init(SliderItem sliderInfo, UIPanel panelTop)
    {
        mSliderInfo = sliderInfo;
        mPanelTop = panelTop;
        // The skipType becomes the click parameter, which OnClickEvent unboxes as int, so the
        // boxed value must be an int or an int-backed enum.
        Util.AddClick(gameObject, OnClickEvent, mSliderInfo.skipType);
    }

    public void OnClickEvent(GameObject go, object param)
    {
        MusicManager.Instance.PlaySoundEffect("pkg_sound_common/btn_click");
        switch ((SkipType)(int)param)
        {
            case SkipType.RATEUS:
                // These names must match a UIManager registration, such as "UI_Rateus" and
                // "UI_Coinsshop" in UIEventManger.
                UIManager.Instance.ShowUIOld ("UI_Rateus", UIDepthType.Default, false, null, false);
                break;
            case SkipType.STORE:
                UIManager.Instance.ShowUIOld("UI_Coinsshop", UIDepthType.Default, false, null, false);
                break;
            case SkipType.SALES:
                UIManager.Instance.ShowUIOld("UI_Sales", UIDepthType.Default, false, null, false);
                break;
            case SkipType.PLATFORM:
                if( Application.platform == RuntimePlatform.Android) {
                } else if( Application.platform == RuntimePlatform.IPhonePlayer) {
                }
                break;
            default:
                break;
        }
    }
}
