/*
 * Each frame, scales the cells of the OWTableView on the same object by their horizontal distance
 * from the centre of the visible area, mapped through mAnimCurve. Cells far beyond the view edge
 * have their registered object groups deactivated, and those groups are activated again when the
 * cells come back in range. Groups are registered per cell Index through AddOptimizeObj. StopRun
 * halts the scaling and puts the cells back to unit scale; StartRun resumes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 根据坐标缩放大小
/// </summary>
public class UIMachineTableScale : MonoBehaviour
{
    /// <summary>
    /// A group of objects tied to one cell Index and switched on and off together; isShow remembers
    /// the last state, so SetActive runs only when the state flips, not every frame.
    /// </summary>
    public class OptimizeObj
    {
        private List<GameObject> objList = new List<GameObject>();
        private bool isShow = true;
        public void AddObj(GameObject obj)
        {
            // Null and duplicate objects are ignored.
            if (obj != null && !objList.Contains(obj))
            {
                objList.Add(obj);
            }
        }
        public void Show()
        {
            if (isShow)
            {
                return;
            }
            for (int i = 0; i < objList.Count; i++)
            {
                objList[i].SetActive(true);
            }
            isShow = true;
        }
        public void Hide()
        {
            if (!isShow)
            {
                return;
            }
            for (int i = 0; i < objList.Count; i++)
            {
                objList[i].SetActive(false);
            }
            isShow = false;
        }
    }

    /// <summary>
    /// Keyed by cell Index, so after cells are renumbered a group follows the number, not the cell
    /// it was registered with.
    /// </summary>
    private Dictionary<int, OptimizeObj> mOptimizeDic = new Dictionary<int, OptimizeObj>();

    public float mScaleMax = 0.22f;
    public float mMaxShowDistance = 300f;
    public AnimationCurve mAnimCurve;

    private OWTableView mTable;
    private float clipCenterX;
    /// <summary>
    /// 当前距离
    /// </summary>
    private float curDistance;
    /// <summary>
    /// 偏移范围最大值
    /// </summary>
    private float maxDistance;
    /// <summary>
    /// x轴方向上当前Scale值
    /// </summary>
    private float curScaleX;
    private bool mIsRunning = true;

    void Awake()
    {
        mTable = gameObject.GetComponent<OWTableView>();
        // Requires an OWTableView on the same object; half its width is both the distance from the
        // view centre to its edge and the distance at which the curve input reaches 1.
        maxDistance = mTable._width / 2;
    }

    void Update()
    {
        if (!mIsRunning)
        {
            return;
        }
        // The clip range is centred half a width in, so with width 600 and clip offset x 200 the
        // centre is at x 500; a cell at x 650 is then 150 away and evaluates the curve at 0.5.
        clipCenterX = mTable._uiPanel.clipOffset.x + maxDistance;

        OWTableViewCell cell = null;
        OptimizeObj obj = null;
        for (int i = 0; i < mTable._cellList.Count; i++)
        {
            cell = mTable._cellList[i];
            // TryGetValue sets obj to null when the Index has no group, so a group from an earlier
            // cell is never reused.
            mOptimizeDic.TryGetValue(cell.Index, out obj);
            curDistance = Mathf.Abs(cell.gameObject.transform.localPosition.x - clipCenterX);
            // A cell more than mMaxShowDistance beyond the view edge hides its group; with a
            // half-width of 300 and the default of 300, that means more than 600 from the centre.
            if (curDistance > maxDistance  + mMaxShowDistance)
            {
                if (obj != null)
                {
                    obj.Hide();
                }
            }
            else
            {
                if (obj != null)
                {
                    obj.Show();
                }

                // Clamping keeps the curve input between 0 and 1, so a cell just outside the view
                // gets the edge scale.
                if (curDistance > maxDistance)
                {
                    curDistance = maxDistance;
                }
                curScaleX = mAnimCurve.Evaluate(curDistance / maxDistance);
                // The transform is written only when the scale changes.
                if (cell.gameObject.transform.localScale.x != curScaleX)
                {
                    cell.gameObject.transform.localScale = new Vector3(curScaleX, curScaleX, 1);
                }
            }
        }
    }

    public void AddOptimizeObj(int key, GameObject obj)
    {
        OptimizeObj optObj = null;
        if (mOptimizeDic.TryGetValue(key, out optObj))
        {
            optObj.AddObj(obj);
        }
        else
        {
            optObj = new OptimizeObj();
            optObj.AddObj(obj);
            mOptimizeDic.Add(key, optObj);
        }
    }

    public void StartRun()
    {
        mIsRunning = true;
    }

    /// <summary>
    /// Puts every cell back to unit scale; groups hidden by Update stay hidden.
    /// </summary>
    public void StopRun()
    {
        mIsRunning = false;
        for (int i = 0; i < mTable._cellList.Count; i++)
        {
            mTable._cellList[i].gameObject.transform.localScale = Vector3.one;
        }
    }
}
