/*
 * A static pool of EffectIcon instances drawn from a Recycler. CreateIconEffect places and
 * configures an instance, calls Init so it loads its effects, and records it under an integer
 * handle in mEffectMap. DisposeEffect uses that handle to take the instance out of the map and
 * hand it back to the recycler.
 */
using UnityEngine;
using System.Collections.Generic;

using LuaFramework.GameBase;


namespace Slots{
	public class EffectPool {
		private static Recycler<EffectIcon> iconRecycler = new Recycler<EffectIcon>(GenEffect);
		static Dictionary<int , EffectIcon> mEffectMap = new Dictionary<int , EffectIcon>();

		/// <summary>
		/// It is incremented before each new entry is stored, so the first handle given out is 2.
		/// </summary>
		static int mIndex = 1;

		private static EffectIcon GenEffect()
		{
			GameObject go = new GameObject();
			return go.AddComponent<EffectIcon>();
		}

		/// <summary>
		/// A handle that is not in the map is ignored.
		/// </summary>
		public static void DisposeEffect(int index)
		{
			Debug.Log("Dispose:"+mIndex);
			EffectIcon effect;
			if(mEffectMap.TryGetValue(index, out effect))
			{
				mEffectMap.Remove(index);
				iconRecycler.Dispose(effect);
				Debug.Log("done");
			}
		}

		public static int CreateIconEffect(long beginT , long showT , long endT , string beginE , string showE , string endE , Vector3 pos , Vector3 rot)
		{
			var e = iconRecycler.Get();
			if( e != null){
				e.m_transform.localScale = Vector3.one;
				e.m_transform.position = pos;
				e.m_transform.eulerAngles = rot;
				e.beginEffectID = beginE;
				e.showEffectID = showE;
				e.endEffectID = endE;
				e.beginTime = beginT;
				e.showTime = showT;
				e.endTime = endT;
				// Called after the IDs and timings are assigned, because LoadResource reads the
				// IDs.
				e.Init();

				mIndex ++;
				mEffectMap.Add(mIndex , e);
			}  

			Debug.Log("Add:"+mIndex);

			// If Get returned null, nothing is registered and the current counter value is
			// returned unchanged.
			return mIndex;
		}

		public static void Destroy()
		{
			iconRecycler.Destroy();
		}
	}
}
