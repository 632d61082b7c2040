/*
 * Reuses UI objects instead of instantiating them again. GetPrefab pops an inactive object pooled
 * under the given path, reparents it, resets its position and reactivates it. If none is pooled,
 * it loads the prefab synchronously from the "pkg_ui" bundle and adds it as a child. ReturnPrefab
 * deactivates an object and pushes it onto a stack keyed by its name, so it is reused only when
 * that name matches a later requested path.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceCellPool {

	Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>> ();
	Vector3 _hidePos = new Vector3(10000, 0, 0);
	
	public GameObject GetPrefab(string prefabPath, GameObject parent)
	{
		if (_pools.ContainsKey (prefabPath) &&  _pools[prefabPath].Count > 0)
		{
			GameObject pooledCell = _pools[prefabPath].Pop();
 			pooledCell.transform.parent = parent.transform;
			pooledCell.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(pooledCell, true);
			return pooledCell;  
		}
		else 
		{
			return Instance (prefabPath, parent);
		}
		
	}
	
	public void ReturnPrefab(GameObject prefabObj)
	{
		if (prefabObj != null)
		{
            NGUITools.SetActive(prefabObj, false);
			if (_pools.ContainsKey(prefabObj.name) == true)
			{
				_pools[prefabObj.name].Push(prefabObj);
			}
			else
			{
				Stack<GameObject> stack = new Stack<GameObject>();
				stack.Push(prefabObj);
				
				_pools.Add(prefabObj.name, stack);
			}
		}
	}
	
	public GameObject Instance(string prefabPath, GameObject parent)
	{
		GameObject prefab = AssetBundles.AssetBundleManager.Instance.LoadAssetSync<GameObject>("pkg_ui", prefabPath, typeof(GameObject));
		return prefab != null ? LuaFramework.Util.AddChild(parent, prefab) : null;
	}
	
	public void Reset()
	{
		_pools.Clear ();
	}
}
