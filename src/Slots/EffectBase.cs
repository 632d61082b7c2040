/*
 * A pooled Unity component that owns up to three child effect objects, named begin, show and end,
 * each loaded by ID through WheelMgr when Init runs and kept hidden under this object's transform.
 * Awake binds a new EffectState to this object, and Update forwards ticks to DoUpdate only while
 * that state is nonzero and the object has not been destroyed. The effect IDs must be assigned
 * before Init, because LoadResource reads them there. Reset clears the IDs and flags and stamps
 * startTime; Clean destroys the children and hides this object. Subclasses time the phases in
 * DoUpdate and can block a state change through StateChange.
 */
using UnityEngine;

using LuaFramework.GameBase;

namespace Slots{
	public class EffectBase : AppView, IRecycle{
		private Transform mTransform;
		public Transform m_transform{ get {return mTransform;}}
		public string beginEffectID = string.Empty;
		public string showEffectID = string.Empty;
		public string endEffectID = string.Empty;

		public long beginTime;
		public long showTime;
		public long endTime;
		/// <summary>
		/// Set only by Reset, to the GameTime clock; subclasses measure how long the effect has run
		/// from this value.
		/// </summary>
		protected long startTime {get; private set;}

		bool destroyed = false;
		bool beginLoaded = false;
		protected bool isBeginShow = false;
		protected bool isMoveShow = false;
		protected Transform beginEff {get; private set;}
		protected Transform showEff {get; private set;}
		protected Transform endEff {get; private set;}
		protected EffectState state;

		/// <summary>
		/// Awake runs when the component is added, so state exists before any Update, Reset or Init
		/// touches it.
		/// </summary>
		void Awake(){
			mTransform = transform;
			state = new EffectState();
			state.SetEffectBase(this);

			gameObject.layer = LayerMask.NameToLayer("wheel");
		}

		void Update () {
			if(destroyed){ return;}
			// State 0 means "not running"; in EffectIcon it is OVER, so a finished icon stops
			// ticking until Reset sets a new state.
			if(state.CurState() == 0){ return;}

			DoUpdate(GameTime.timeL , GameTime.DeltaTimeF);
		}

		void OnDestroy(){ 
			destroyed = true;
		}

		internal virtual void Init()
		{
			LoadResource();
		}

		protected virtual void DoUpdate(long curTime , float delta){

		}

		/// <summary>
		/// Each effect is created only when its ID is non-empty and the load returns an object, so
		/// a property stays null otherwise; SetEffectShow and Clean both accept null. Only beginEff
		/// is given the "wheel" layer and a unit scale.
		/// </summary>
		private void LoadResource(){
			GameObject effect = null;

			if(!string.IsNullOrEmpty(beginEffectID)){
				effect = WheelMgr.LoadEffect<GameObject>(beginEffectID , typeof(GameObject));
				if(effect != null)
				{
					beginEff = (Instantiate(effect, m_transform.position, m_transform.rotation)as GameObject).transform;
					beginEff.gameObject.layer = LayerMask.NameToLayer("wheel");
					beginEff.transform.localScale = Vector3.one;
					SetEffectShow(beginEff , false);
					beginLoaded = true;
				}
			}

			if(!string.IsNullOrEmpty(showEffectID)){
				effect = WheelMgr.LoadEffect<GameObject>(showEffectID , typeof(GameObject));
				if(effect != null)
				{
					showEff = (Instantiate(effect, m_transform.position, m_transform.rotation) as GameObject).transform;
					SetEffectShow(showEff , false);
				}
			}

			if(!string.IsNullOrEmpty(endEffectID)){
				effect = WheelMgr.LoadEffect<GameObject>(endEffectID , typeof(GameObject));
				if(effect != null)
				{
					endEff = (Instantiate(effect, m_transform.position, m_transform.rotation)as GameObject).transform;
					SetEffectShow(endEff , false);
				}
			}
		}

		/// <summary>
		/// On every call, whether showing or hiding, it reparents the effect under this object so
		/// that the effect follows this object's transform.
		/// </summary>
		protected void SetEffectShow(Transform trans , bool v){
			if(trans == null){return;}
			trans.gameObject.SetActive(v);
			trans.parent = mTransform;
		}
			
		/// <summary>
		/// EffectState.SetState calls this before switching, and a true result blocks the change;
		/// the base class never blocks.
		/// </summary>
		internal virtual bool StateChange(short state)
		{
			return false;
		}

		public bool recycled { get; set;}

		/// <summary>
		/// Clearing the IDs means a reused instance loads nothing on Init unless new IDs are set
		/// first; the effect objects themselves are left for Clean.
		/// </summary>
		public virtual void Reset(){
			startTime = GameTime.timeL;
			isBeginShow = false;
			isMoveShow = false;
			beginLoaded = false;
			beginEffectID = string.Empty;
			showEffectID = string.Empty;
			endEffectID = string.Empty;

			gameObject.SetActive(true);
		}

		/// <summary>
		/// Each child is detached before Destroy and its reference cleared, so a second Clean call
		/// does nothing to it.
		/// </summary>
		public virtual void Clean(){
			if(beginEff != null)
			{
				beginEff.parent = null;
				Destroy(beginEff.gameObject);
				beginEff = null;
			}

			if(showEff != null)
			{
				showEff.parent = null;
				Destroy(showEff.gameObject);
				showEff = null;
			}

			if(endEff != null)
			{
				endEff.parent = null;
				Destroy(endEff.gameObject);
				endEff = null;
			}
			gameObject.SetActive(false);
		}
	}
}
