/*
 * Builds and manages a scrolling NGUI table of cells. Init sizes the clip panel and background to
 * _width by _height and sets up scroll direction and scroll bars. UpdateTable then deactivates
 * (and by default destroys) the old cells and gets new ones either from two Lua functions or from
 * an OWTableViewDelegate found in the parents. Cells live in _cellList with a 1-based Index that
 * removals renumber, and horizontal tables recount their columns from the cell count and _row
 * after each rebuild or removal. RemoveWithAnim slides cells out and then lifts the cells below
 * them, and IsAnimating stays true until that finishes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 横向列表
/// </summary>
public class OWTableView : MonoBehaviour
{
    /// <summary>
    /// Horizontal scrolls sideways and derives its column count from the cell count; Vertical
    /// scrolls up and down and uses _row directly as the column count.
    /// </summary>
    public OWTableViewDirection _direction;
    /// <summary>
    /// Size of the visible area: Init and SetHeight turn it into a clip range whose top-left corner
    /// sits at the panel origin, and size the background to match.
    /// </summary>
    public float _width;
    public float _height;
    public UITable _uiTable;
    public Transform _background;
    public UIScrollBar _hScrollBar;
    public UIScrollBar _vScrollBar;
    public UIPanel _uiPanel;
    public UIScrollView _uiDragPanel;
    /// <summary>
    /// In a horizontal table this is the number of rows the cells are split into; in a vertical one
    /// it becomes UITable.columns, the cells per line; 0 or less gives 0 columns in horizontal
    /// mode.
    /// </summary>
    public int _row = 1;
    public ScrollBarShowType _scrollBarType = ScrollBarShowType.WhenDragging;
    /// <summary>
    /// Pool behind GetPrefab and ReturnPrefab; UpdateTable resets it on every rebuild.
    /// </summary>
    private InstanceCellPool _profabPool = new InstanceCellPool();
    public bool _showClipRange = true;
    /// <summary>
    /// Called with a 0-based row number; returns the prefab name for that row, or null or an empty
    /// string to end the list.
    /// </summary>
    private LuaInterface.LuaFunction mLuaCellName;
    /// <summary>
    /// Called with the new cell's 1-based Index and its GameObject, after the cell has been added
    /// to _cellList.
    /// </summary>
    private LuaInterface.LuaFunction mLuaCellObj;

    /// <summary>
    /// Live cells in build order, made by Init (which Awake runs, and Lua runs again with its
    /// functions).
    /// </summary>
    public List<OWTableViewCell> _cellList;
    private bool mIsAnimating;
    /// <summary>
    /// Cells gathered through AddRemoveList and emptied by ClearRemoveList.
    /// </summary>
    public List<OWTableViewCell> _removeList;
    /// <summary>
    /// True from the start of RemoveWithAnim until the last lifted cell's tween ends; UpdateTable
    /// and RemoveCell also set it false.
    /// </summary>
    public bool IsAnimating
    {
        get { return mIsAnimating; }
    }

    
    // Use this for initialization
    void Awake()
    {
        // Runs layout setup with whatever Lua functions are stored and gives _cellList a fresh
        // list, so UpdateTable and Clear have a list even if Lua never calls Init.
        Init(mLuaCellName, mLuaCellObj);
    }

    /// <summary>
    /// 设置开始刷新方式
    /// </summary>
    /// <param name="isSortingToBottom"></param>
    public void Reset(bool isSortingToBottom = false)
    {
        _uiDragPanel.ResetPosition(isSortingToBottom);
    }

    /// <summary>
    /// 设置高度
    /// </summary>
    public void SetHeight(float height)
    {
        // Needs _uiPanel and _background to be set; unlike Init, it does not check them.
        _height = height;
        // The panel goes back to the origin so the clip range below stays in table coordinates.
        _uiPanel.transform.localPosition = new Vector3(0f, 0f, _uiPanel.transform.localPosition.z);
        // Centring half the size in from the origin makes the view span x 0 to _width and y 0 down
        // to -_height; for 400 by 300 the range is (200, -150, 400, 300).
        _uiPanel.clipRange = new Vector4(_width / 2f, -_height / 2f, _width, _height);

        UISprite backGround = _background.GetComponent<UISprite>();
        if (backGround != null)
        {
            backGround.width = (int)_width;
            backGround.height = (int)_height;
        }

        BoxCollider backGroundCollider = _background.GetComponent<BoxCollider>();
        if (backGroundCollider != null)
        {
            backGroundCollider.size = new Vector3(_width, _height, 0.0f);
        }
        // Centred on the same point as the clip range, so the sprite and collider cover exactly
        // the visible area.
        _background.localPosition = new Vector3(_width / 2f, -_height / 2f, 0.0f);
    }

    /// <summary>
    /// 重置panel显示区域位置
    /// </summary>
    public void ResetPanelOffset(float x, float y)
    {
        // Scrolls the visible window by moving the clip offset, not the panel; UIMachineTableScale
        // reads this offset to find the centre of the view.
        _uiPanel.clipOffset = new Vector2(x, y);
    }

    public void Init(LuaInterface.LuaFunction luaCellName, LuaInterface.LuaFunction luaCellObj)
    {
        // The new list replaces any earlier one; cells held in the old list are not destroyed
        // here.
        _cellList = new List<OWTableViewCell>();
        // The Lua functions are stored before the reference check, so UpdateTable can use them
        // even when layout setup is skipped.
        mLuaCellName = luaCellName;
        mLuaCellObj = luaCellObj;
        // If any of these four references is missing, setup stops here and leaves the panel,
        // background and scroll view untouched.
        if (_uiTable == null || _background == null || _uiPanel == null || _uiDragPanel == null)
        {
            return;
        }
        _uiPanel.transform.localPosition = new Vector3(0f, 0f, _uiPanel.transform.localPosition.z);
        _uiPanel.clipRange = new Vector4(_width / 2f, -_height / 2f, _width, _height);
        _uiTable.onReposition = OnReposition;

        UISprite backGround = _background.GetComponent<UISprite>();
        if (backGround != null)
        {
            backGround.width = (int)_width;
            backGround.height = (int)_height;
        }
        BoxCollider backGroundCollider = _background.GetComponent<BoxCollider>();
        if (backGroundCollider != null)
        {
            backGroundCollider.size = new Vector3(_width, _height, 0.0f);
        }
        _background.localPosition = new Vector3(_width / 2f, -_height / 2f, 0.0f);

        // Scrolls back to the start before the movement and scroll-bar settings change.
        _uiDragPanel.SetDragAmount(0, 0, true);

        // If _direction matches neither branch, the scroll view's movement and bars are left as
        // they were.
        if (_direction == OWTableViewDirection.Horizontal)
        {
            _uiDragPanel.movement = UIScrollView.Movement.Horizontal;
            if (_scrollBarType != ScrollBarShowType.Hide)
            {
                // 判断使用横的ScrollBar还是竖的
                if (_hScrollBar != null)
                {
                    NGUITools.SetActive(_hScrollBar.gameObject, true);
                }
                if (_vScrollBar != null)
                {
                    NGUITools.SetActive(_vScrollBar.gameObject, false);
                }
            }
            else
            {
                if (_hScrollBar != null)
                {
                    NGUITools.SetActive(_hScrollBar.gameObject, false);
                }

                if (_vScrollBar != null)
                {
                    NGUITools.SetActive(_vScrollBar.gameObject, false);
                }
            }
        }
        else if (_direction == OWTableViewDirection.Vertical)
        {
            _uiDragPanel.movement = UIScrollView.Movement.Vertical;
            // Vertical tables lay out _row cells per line; horizontal tables get their column
            // count in UpdateTable instead.
            _uiTable.columns = _row;

            if (_scrollBarType != ScrollBarShowType.Hide)
            {
                // 判断使用横的ScrollBar还是竖的
                if (_hScrollBar != null)
                {
                    NGUITools.SetActive(_hScrollBar.gameObject, false);
                }
                if (_vScrollBar != null)
                {
                    NGUITools.SetActive(_vScrollBar.gameObject, true);
                }
            }
            else
            {
                if (_hScrollBar != null)
                {
                    NGUITools.SetActive(_hScrollBar.gameObject, false);
                }

                if (_vScrollBar != null)
                {
                    NGUITools.SetActive(_vScrollBar.gameObject, false);
                }
            }
        }

        // Maps the show type to the scroll view's show condition; with Hide, both bars have
        // already been deactivated above.
        if (_scrollBarType == ScrollBarShowType.Display)
        {
            _uiDragPanel.showScrollBars = UIScrollView.ShowCondition.Always;
        }
        else if (_scrollBarType == ScrollBarShowType.Hide)
        {
            _uiDragPanel.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;

        }
        else if (_scrollBarType == ScrollBarShowType.WhenDragging)
        {
            _uiDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
        }

        // Dragging is turned off when all cells fit inside the clip area.
        _uiDragPanel.disableDragIfFits = true;
    }

    /// <summary>
    /// Returns the live list itself; GetSortList returns a copy.
    /// </summary>
    public List<OWTableViewCell> GetCellList()
    {
        return _cellList;
    }

    /// <summary>
    /// Rebuilds every cell; with bDestroyCell false, the old cell objects are only deactivated
    /// before they are dropped from the list.
    /// </summary>
    public void UpdateTable(bool bDestroyCell = true)
    {
        // Without the Lua functions the cells come from the C# view that holds the table.
        OWTableViewDelegate cellDelegate = mLuaCellName == null || mLuaCellObj == null ? GetComponentInParent<OWTableViewDelegate>() : null;
        // Only one source is used: if both Lua functions are set, cellDelegate stays null and only
        // the Lua loop runs; otherwise only the delegate loop runs.
        if ((mLuaCellName == null || mLuaCellObj == null) && cellDelegate == null)
        {
            Debug.LogError("TableView delegate has not been set yet!!!!");
            return;
        }
        foreach (var item in _cellList)
        {
            var go = item.gameObject;
            NGUITools.SetActive(go, false);
            if (bDestroyCell && go != null)
            {
                GameObject.Destroy(go);
            }
        }
        _cellList.Clear();
        _profabPool.Reset();

        int i = 0;
        // The delegate is asked for rows 0, 1, 2, ... until it returns null; its cells are numbered
        // from 1 as the Lua ones are.
        while (cellDelegate != null)
        {
            OWTableViewCell cell = cellDelegate.ConfigCellAtTable(this, i++);
            if (cell == null)
                break;
            cell.Index = i;
            _cellList.Add(cell);
        }
        // Lua path: the name function gets 0, 1, 2, ... and the loop ends on a null or empty name;
        // for row 0 the cell gets Index 1, and the fill function is also called with 1.
        while (cellDelegate == null)
        {
            var nameObj = mLuaCellName.Call(i++)[0];
            if (nameObj == null || string.IsNullOrEmpty(nameObj.ToString()))
                break;
            
            // The prefab is loaded synchronously and instantiated under the UITable object so that
            // the table lays it out.
            var prefab = LuaFramework.Manager.UIManager.Instance.LoadPrefabSync(nameObj.ToString());
            GameObject cellObj = LuaFramework.Util.AddChild(_uiTable.gameObject, prefab);

            // Every instance gets its own OWTableViewCell to carry its Index.
            OWTableViewCell cell = cellObj.AddComponent<OWTableViewCell>();

            if(cell == null)
                break;
            
            cell.Index = i;
            _cellList.Add(cell);
            mLuaCellObj.Call(i, cellObj);
        }

        if (_direction == OWTableViewDirection.Horizontal)
        {
            if (_row > 0)
            {
                // Rounds up: for example, 8 cells in 3 rows gives (8 + 2) / 3 = 3 columns. If _row
                // is 0 or less, the column count is set to 0.
                _uiTable.columns = (_cellList.Count + _row - 1) / _row;
            }
            else
            {
                _uiTable.columns = 0;
            }
        }

        // Asks UITable to lay the cells out again; the repositioning happens in the table's own
        // update, not during this call.
        _uiTable.repositionNow = true;
        // If the table also has a UICenterOnChild, it is recentred on the new layout.
        var cos = _uiTable.GetComponent<UICenterOnChild>();
        if (cos != null)
        {
            cos.Recenter(false);
        }

        // Clears the animation flag even if tweens started by RemoveWithAnim are still running.
        mIsAnimating = false;
    }

    /// <summary>
    /// Removes the cell with the given Index immediately, without animation, and renumbers the
    /// rest.
    /// </summary>
    public void RemoveCell(int index)
    {
        OWTableViewCell cell = null;
        for (int i = 0; i < _cellList.Count; i++)
        {
            if (_cellList[i].Index == index)
            {
                cell = _cellList[i];
                break;
            }
        }
        
        if (cell != null)
        {
            _cellList.Remove(cell);
            Destroy(cell.gameObject);
        }
        
        // Later cells move down by one so the indexes stay consecutive: with 1 to 5, removing 3
        // turns 4 and 5 into 3 and 4.
        for (int i = 0; i < _cellList.Count; i++)
        {
            if (_cellList[i].Index > index)
            {
                _cellList[i].Index--;
            }
        }
        
        // Same column recount as in UpdateTable, so a horizontal table can lose a column: 7 cells
        // in 3 rows need 3 columns, 6 cells need 2.
        if (_direction == OWTableViewDirection.Horizontal)
        {
            if (_row > 0)
            {
                _uiTable.columns = (_cellList.Count + _row - 1) / _row;
            }
            else
            {
                _uiTable.columns = 0;
            }
        }

        _uiTable.repositionNow = true;
        var cos = _uiTable.GetComponent<UICenterOnChild>();
        if (cos != null)
        {
            cos.Recenter(false);
        }

        mIsAnimating = false;
    }

    private void OnReposition()
    {
    }

    /// <summary>
    /// Destroys every cell object and empties the list but leaves the prefab pool alone; the null
    /// check covers a list that Init never created.
    /// </summary>
    public void Clear()
    {
        if (_cellList != null)
        {
            for (int i = 0; i < _cellList.Count; i++)
            {
                GameObject.Destroy(_cellList[i].gameObject);
            }
            _cellList.Clear();
        }
    }

    /// <summary>
    /// Both pool calls hand straight through to _profabPool.
    /// </summary>
    public GameObject GetPrefab(string prefabPath, GameObject parent)
    {
        return _profabPool.GetPrefab(prefabPath, parent);
    }

    public void ReturnPrefab(GameObject spawn)
    {
        _profabPool.ReturnPrefab(spawn);
    }

    /// <summary>
    /// 移除指定索引
    /// </summary>
    /// <param name="idx">Index.</param>
    public void RemoveCellByIndex(int idx)
    {
        OWTableViewCell cell = null;
        foreach (var item in _cellList)
        {
            if(item.Index == idx)
            {
                cell = item;
                break;
            }
        }
        if (cell == null)
        {
            return;
        }
        List<OWTableViewCell> list = new List<OWTableViewCell>();
        list.Add(cell);
        RemoveWithAnim(list);
    }

    /// <summary>
    /// 移除列表的cell
    /// </summary>
    public void RemoveWithAnim(List<OWTableViewCell> removeList)
    {
        // Expects removeList in ascending Index order: its last entry decides which cells move up,
        // and its first entry's position is where they move to.
        if (removeList.Count <= 0) return;
        mIsAnimating = true;

        int removeEndIndex = removeList[removeList.Count - 1].Index;
        List<OWTableViewCell> upMoveList = new List<OWTableViewCell>();
        foreach (var cell in _cellList)
        {
            // Survivors are the cells past the last removed Index; cells in removeList are
            // excluded even if their Index is higher.
            if (cell.Index > removeEndIndex && !removeList.Contains(cell))
            {
                upMoveList.Add(cell);
            }
        }
        float upMoveHeight = 0;
        if (upMoveList.Count > 0)
        {
            // Distance from the first survivor in _cellList order to the first removed cell; for a
            // removed cell at y -100 and a survivor at y -300 this is -200, and subtracting it
            // below lifts every survivor by 200, into the removed cell's place.
            upMoveHeight = upMoveList[0].gameObject.transform.localPosition.y - removeList[0].gameObject.transform.localPosition.y;
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            TweenPosition tp = LuaFramework.Util.GetOrAddComponet<TweenPosition>(removeList[i].gameObject);
            if (tp != null)
            {
                tp.from = removeList[i].gameObject.transform.localPosition;
                // Each removed cell slides left by the table width over 0.3 s, starting 0.1 s
                // after the cell before it.
                tp.to = removeList[i].gameObject.transform.localPosition - new Vector3(_width, 0, 0);
                tp.duration = 0.3f;
                tp.delay = i * 0.1f;
                tp.ResetToBeginning();
                // Only the last removed cell's tween gets the finish handler, because it starts
                // last, at (n-1)*0.1 s, and so ends last.
                if (i == removeList.Count - 1)
                {
                    // The tween component may be reused from an earlier removal, so its old finish
                    // handlers are cleared first.
                    tp.onFinished.Clear();
                    EventDelegate.Add(tp.onFinished, () =>
                    {
                        // removeList is read again here, when the last slide ends, so the caller
                        // must leave it unchanged until then.
                        if (upMoveList.Count > 0)
                        {
                            for (int j = 0; j < upMoveList.Count; j++)
                            {
                                TweenPosition upTp = LuaFramework.Util.GetOrAddComponet<TweenPosition>(upMoveList[j].gameObject);
                                upTp.from = upMoveList[j].gameObject.transform.localPosition;
                                upTp.to = upMoveList[j].gameObject.transform.localPosition - new Vector3(0, upMoveHeight);
                                upTp.duration = 0.4f;

                                upTp.ResetToBeginning();
                                // Old handlers are cleared on every survivor, and only the last
                                // one reports the end through OnAnimFinish.
                                upTp.onFinished.Clear();
                                if (j == upMoveList.Count - 1)
                                {
                                    upTp.AddOnFinished(OnAnimFinish);
                                }
                                upTp.PlayForward();
                                // Survivors lose one index per removed cell, which keeps indexes
                                // consecutive when the removed cells form one block: removing 3
                                // and 4 from 1 to 6 turns 5 and 6 into 3 and 4.
                                upMoveList[j].Index -= removeList.Count;
                            }
                        }
                        else
                        {
                            OnAnimFinish();
                        }
                    });
                }
                tp.PlayForward();
                // Removed cells leave _cellList at once while still visible, and each object is
                // destroyed 0.1 s after its slide ends, so the third cell slides from 0.2 s to 0.5
                // s and is destroyed at 0.6 s, after its finish handler has run.
                _cellList.Remove(removeList[i]);
                GameObject.Destroy(removeList[i].gameObject, 0.3f + i * 0.1f + 0.1f);
            }
        }
    }

    private void OnAnimFinish()
    {
        mIsAnimating = false;
    }

    /// <summary>
    /// 获取cell列表
    /// </summary>
    public List<OWTableViewCell> GetSortList()
    {
        // Returns a shallow copy in _cellList order; nothing is sorted, and changing the copy
        // leaves _cellList alone.
        List<OWTableViewCell> list = new List<OWTableViewCell>();
        foreach (var cell in _cellList)
        {
            list.Add(cell);
        }
        return list;
    }

    public void AddRemoveList(OWTableViewCell cell)
    {
        // Creates _removeList on first use; the same cell can be added more than once.
        if (_removeList == null)
        {
            _removeList = new List<OWTableViewCell>();
        }
        _removeList.Add(cell);
    }

    public void ClearRemoveList()
    {
        // Either way, _removeList ends up non-null and empty.
        if (_removeList == null)
        {
            _removeList = new List<OWTableViewCell>();
        }
        else
        {
            _removeList.Clear();
        }
    }
}
