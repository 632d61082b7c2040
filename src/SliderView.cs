/*
 * Runs an auto-advancing carousel of slider items with a row of indicator dots. Init reads the
 * item list and interval from the player info once; on every call it layers the panels above the
 * given depth, rebuilds the dots and refreshes the table. The table asks ConfigCellAtTable for
 * each cell, which loads a prefab named by the item. Update centers the next cell on each
 * interval, and the centering callback lights the dot of the centered cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;
using LuaFramework;


public class SliderView:MonoBehaviour, OWTableViewDelegate
{
    public GameObject mGridParent;
    public GameObject mPointParent;

    public OWTableView mTable;
    public UIPanel mPanelSlider,mMaskPanel;
    public UICenterOnChild mUICenterOnChild;

    private bool mInited = false;
    private MySliderInfo mSliderInfo;
    private float mTimer;
    private float mTimeInvoke;
    /// <summary>
    /// Horizontal spacing between neighboring dots, in local units.
    /// </summary>
    private float mDistance = 20;
    private List<GameObject> pointsList = new List<GameObject>();

    /// <summary>
    /// Index of the cell the timer centers next. It wraps back to 0 after the last item.
    /// </summary>
    private int mIndex = 0;
     

    /// <summary>
    /// Can be called repeatedly: the data lookup and callback binding happen once, while depths and
    /// dots are redone on each call. The mask panel sits one depth above the slider panel, so it
    /// draws over it.
    /// </summary>
    public void Init(int depth)
    {
        if(!mInited)
        {
            this.mSliderInfo = PlayerInfoManager.Instance.PlayerInfo.mSliderInfo;
            mTimeInvoke = mSliderInfo.mBaseInfo.timeInterval;

            mUICenterOnChild.onCenter = new UICenterOnChild.OnCenterCallback(OnCenterPoint);
            mInited = true;
        }

        this.mPanelSlider.depth = depth + 1;
        this.mMaskPanel.depth = depth + 2;
        foreach (GameObject obj in this.pointsList)
        {
            UnityEngine.Object.Destroy(obj);
        }
        this.pointsList.Clear();
        this.GeneratePoints();
        this.ClearDragScroll(false);
    }

    /// <summary>
    /// Returns null for any index past the item list. Otherwise it loads the item's prefab by name,
    /// parents it under mGridParent and initializes its UISliderCell with the item and the slider
    /// panel.
    /// </summary>
    public OWTableViewCell ConfigCellAtTable(OWTableView table, int index)
    {
        if (index < this.mSliderInfo.SliderItemList.Count)
        {
            GameObject slideItem = LuaFramework.Manager.UIManager.Instance.LoadPrefabSync(this.mSliderInfo.SliderItemList[index].name);
            GameObject cell = LuaFramework.Util.AddChild(this.mGridParent, slideItem);
            UISliderCell cellCtr = cell.GetComponent<UISliderCell>();
            cellCtr.Init(this.mSliderInfo.SliderItemList[index], this.mPanelSlider);


            return cellCtr;
        }


        return null;
    }

    /// <summary>
    /// Forces the table to rebuild and reset. It then recreates the dots only when more than one
    /// cell remains, so a single remaining item shows no dots.
    /// </summary>
    public void DelFirstSliderCell()
    {
        this.ClearDragScroll(true);

        foreach(GameObject obj in this.pointsList)
        {
            UnityEngine.Object.Destroy(obj);
        }
        this.pointsList.Clear();

        if (this.mTable._cellList.Count > 1)
        {
            this.GeneratePoints();
        }
    }

    /// <summary>
    /// The table is rebuilt when this runs after a delete or when the table has no cells yet.
    /// Dragging is disabled on the first cell when it is the only one, and enabled otherwise.
    /// </summary>
    private void ClearDragScroll(bool isAfterDel)
    {
        if(isAfterDel || mTable._cellList.Count <= 0)
        {
            this.mTable.UpdateTable(true);
            this.mTable.Reset(false);
        }
    

        if (this.mTable._cellList.Count != 0)
        {
            if (this.mTable._cellList.Count == 1)
            {
                this.mTable._cellList[0].transform.GetComponent<UIDragScrollView>().enabled = false;
            }
            else
            {
                
                this.mTable._cellList[0].transform.GetComponent<UIDragScrollView>().enabled = true;
            }
        }

    }

    private void OnCenterPoint(GameObject obj)
    {
        UISliderCell cell = obj.transform.GetComponent<UISliderCell>();
        
        // Cell indices are 1-based while the dots are 0-based, hence the minus one.
        this.ShowIndexPoint(cell.Index - 1);
    }

    private void GeneratePoints()
    {
        if (this.mSliderInfo.SliderItemList.Count > 1)
        {
            for (int i = 0; i < this.mSliderInfo.SliderItemList.Count; i++)
            {
                GameObject point = LuaFramework.Manager.UIManager.Instance.LoadPrefabSync("PointPrefab");
                GameObject pointObj = LuaFramework.Util.AddChild(this.mPointParent, point);

                this.pointsList.Add(pointObj);

                // Spaces the dots mDistance apart, centered on zero. With three items and a
                // spacing of 20 they sit at -20, 0 and 20.
                float posx = this.mDistance * i - this.mDistance / 2 * (this.mSliderInfo.SliderItemList.Count - 1);
 
                this.pointsList[i].transform.localPosition = new Vector3(posx, 0f, 0f);
      
            }
        }
        // With one item or none, no dots exist and ShowIndexPoint returns at once.
        this.ShowIndexPoint(0);

        
    }

    private void ShowIndexPoint(int index)
    {
        if (this.pointsList.Count <= 0)
            return;
        for (int i = 0; i < this.mSliderInfo.SliderItemList.Count; i++)
        {
            if(i == index)
            {
                this.pointsList[i].transform.FindChild("point").gameObject.SetActive(true);
            }
            else
            {
                this.pointsList[i].transform.FindChild("point").gameObject.SetActive(false);
            }
        }

    }

    private void Update()
    {
        // The timer runs only after Init and with at least two items. Example with three items:
        // mIndex goes 1, 2, 0, 1 on successive intervals.
        if (this.mInited && this.mSliderInfo.SliderItemList.Count > 1)
        {

            this.mTimer += Time.deltaTime;

            if (this.mTimer >= this.mTimeInvoke)
            {
                this.mTimer = 0.0f;
                this.mIndex++;
                this.mIndex %= this.mSliderInfo.SliderItemList.Count;

                this.mUICenterOnChild.CenterOn(this.mTable._cellList[this.mIndex].gameObject.transform);


            }
        }
    }


}
