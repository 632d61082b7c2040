/*
 * Holds a state value tied to one EffectBase and lets that effect block changes to it.
 */
using UnityEngine;

using LuaFramework.GameBase;

namespace Slots{
public class EffectState : StateBase {
		private EffectBase effect;

		public EffectState(){
		}

		internal void SetEffectBase(EffectBase e)
		{
			effect = e;
		}

		/// <summary>
		/// Returns false, leaving the state as it is, when no effect is bound, when s equals the
		/// current state, or when StateChange returns true.
		/// </summary>
		public bool SetState(short s)
		{
			if(effect==null){ return false;}
			if(s == this.state) { return false;}
			if(effect.StateChange(s)){return false;}

			this.state = s;
			return true;
		}
	}
}
