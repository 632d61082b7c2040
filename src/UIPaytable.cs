/*
 * Holds inspector references for a paytable panel: a close button, scale and alpha tweens, a table
 * view, a grid parent and two line-layout objects.
 */
using UnityEngine;

public class UIPaytable : MonoBehaviour
{
    public  GameObject      mBtnClose;
    private MyGateItem      _gateInfo;
    public  TweenScale      tweenScale;
    public  TweenAlpha      maskTweenA;
    public  OWTableView     _table;
    public  GameObject      mGridParent;
    private bool            isClose;
    public  GameObject      fivelines;
    public  GameObject      thirtylines;
}
