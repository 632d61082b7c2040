/*
 * Supplies the OWTableViewCell for a given table and cell index.
 */
using UnityEngine;

public interface OWTableViewDelegate
{
	//初始化Cell
	OWTableViewCell ConfigCellAtTable(OWTableView table, int index);
}
