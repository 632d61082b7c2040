/*
 * Holds a cell's Index, which OWTableView assigns and renumbers, and a Selected flag.
 */
using UnityEngine;

public class OWTableViewCell : MonoBehaviour
{
	private int _index;
	public int Index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;
		}
	}


	private bool _selected;
	public bool Selected
	{
		get
		{
			return _selected;
		}
		set
		{
			_selected = value;
		}
	}
}
