/*
 * An icon effect that steps through BEGIN, SHOW and IDLE, timing each phase against beginTime,
 * showTime and endTime, then ends in OVER. OVER has the value 0, so EffectBase's Update stops
 * ticking the icon once it gets there.
 */
using UnityEngine;

using LuaFramework.GameBase;

namespace Slots{
	public class EffectIcon : EffectBase {
		public enum State{
			OVER,
			BEGIN,
			SHOW,
			IDLE,
		}

		/// <summary>
		/// Holds the time of the last state change, set in StateChange; while in BEGIN it is reused
		/// for the time elapsed since startTime, and the switch to SHOW overwrites that.
		/// </summary>
		private long time;

		internal override void Init()
		{
			base.Init();
		}

		public override void Reset(){
			base.Reset();

			state.SetState((short)State.BEGIN);
		}

		internal override bool StateChange(short state)
		{
			time = GameTime.timeL;
			return base.StateChange(state);
		}

		protected override void DoUpdate(long curTime , float delta)
		{
			base.DoUpdate(curTime , delta);
			switch(state.CurState()){
			case (short)State.IDLE:
				int t = (int)(curTime - time);
				if(t > endTime){
					state.SetState((short)State.OVER);
				}
				break;
			case (short)State.BEGIN:
				if(!isBeginShow && beginEff != null)
				{
					SetEffectShow(beginEff , true);
				}

				// Example: startTime 1000 and beginTime 500; at curTime 1500, time is 500, which
				// meets 500, so the icon moves to SHOW and StateChange resets time to the clock.
				time = curTime - startTime;
				if(time >= beginTime)
				{
					state.SetState((short)State.SHOW);
				}
				break;
			case (short)State.SHOW:
				if(!isMoveShow && showEff != null)
				{
					SetEffectShow(showEff , true);
				}
				// Measured from the moment SHOW was entered; IDLE measures endTime the same way
				// from its own entry.
				int t2 = (int)(curTime - time);
				if(t2 > showTime){
					state.SetState((short)State.IDLE);
				}
				break;
			}
		}
	}
}
