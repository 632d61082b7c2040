/*
 * Shows the paytable popup for the current section. It builds a one-cell table holding the
 * section's paytable texture and shows a five-line or thirty-line overlay chosen by the payline
 * count. AfterShowUI stores the node and calls Init, which wires the close button once and
 * rebuilds the table on every show.
 */
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;

public class PaytableView : AppView, IUIView, OWTableViewDelegate
{
    private UIManager.UINode rootNode;
    private bool _inited = false;
    private UIPaytable mUI;
    public PaytableView()
	{
	}

    private void Init() {
        if (!_inited) {
            mUI = rootNode.gameObject.GetComponent<UIPaytable>();
            // OnClose does not read the parameter 0.
            Util.AddClick(mUI.mBtnClose, OnClose, 0);
            _inited = true;
        }
        // The table is rebuilt and reset on every show, so it reflects the current section.
        mUI._table.UpdateTable(true);
        mUI._table.Reset(false);

        // The payline count picks the overlay: 1 hides both, 5 shows the five-line one and 30 the
        // thirty-line one. Any other count leaves both as they were.
        switch (DataMgr.GetSection().payLines.Count)
        {
            case 1:
                mUI.fivelines.SetActive(false);
                mUI.thirtylines.SetActive(false);
                break;
            case 5:
                mUI.fivelines.SetActive(true);
                mUI.thirtylines.SetActive(false);
                break;
            case 30:
                mUI.thirtylines.SetActive(true);
                mUI.fivelines.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Only index 0 gets a cell, so the table holds a single row. Its texture is loaded by name
    /// from the section id and sized by the section's paytable width and height.
    /// </summary>
    public OWTableViewCell ConfigCellAtTable(OWTableView table, int index)
    {
        if (index < 1)
        {
            GameObject go = UIManager.Instance.LoadPrefabSync("PaytableCell");
            GameObject obj = Util.AddChild(mUI.mGridParent,go);
            UIPaytableCell cell = obj.GetComponent<UIPaytableCell>();
            int x = DataMgr.GetSection().paytableTexWidth;
            int y = DataMgr.GetSection().paytableTexHeight;
            Texture tex = WheelMgr.LoadAsset<Texture2D>("paytable_checkpoint_" + DataMgr.GetSection().id, typeof(Texture2D));
            cell.Init(tex, x, y);
            return cell;
        }
        return null;
    }

    private void OnClose(GameObject go, object param) {
        MusicMgr.PlaySoundEffect("pkg_sound_common/btn_click");
        UIManager.Instance.Close("UI_Paytable", false);
    }

    public void BeforeShowUI(UIManager.UINode node)
    {
    
    }
    
    public void AfterShowUI(UIManager.UINode node)
    {
        // rootNode must be set before Init, which reads the UIPaytable component from it.
        rootNode = node;
        Init();
    }
    
    public void BeforeCloseUI(UIManager.UINode node)
    {
    
    }
    
    public void AfterCloseUI(UIManager.UINode node)
    {
        
    }
}
