/*
 * Drives an update-progress overlay through named messages. OnMessage records extract, download
 * and load values, and UpdateShow or UpdateClose create or destroy the UI_Update panel. Each
 * frame, Update moves the shown values toward their targets and fills the slider. Past 0.98 it
 * sends UpdateClose, which comes back through OnMessage and resets everything for the next show.
 * statusType gates this: Update draws only while Open.
 */
using UnityEngine;

public class UpdateView : AppView {
	public enum ShowType{
		EnterGame = 0x00000001,
		Normal = 0x00000002
	}

	
	enum StatusType{
		Loading = 0x00000001,
		Close = 0x00000002,
		Open = 0x00000003
	}
	StatusType statusType = StatusType.Close;
	private string message = string.Empty;
	private string downLoadName = string.Empty;
	private ShowType _showType = ShowType.Normal;
	/// <summary>
	/// A new list is built on each read, and Awake uses it to remove any earlier registration
	/// before registering, so handlers aren't doubled.
	/// </summary>
	System.Collections.Generic.List<string> MessageList{
		get{
			System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string> ();
			messages.Add ("UpdateMessage");
			messages.Add ("UpdateExtract");
			messages.Add ("UpdateDownload");
			messages.Add ("UpdateProgress");
			messages.Add ("UpdateProgressValue");
			messages.Add ("UpdateClose");
			messages.Add ("UpdateShow");
			messages.Add ("UpdateLoadPercent");
			messages.Add ("UpdateNetExtract");
			return messages;
		}
	}
	void Awake(){
		if (inited)
			return;
		inited = true;
		RemoveMessage (this, MessageList);
		RegisterMessage (this, MessageList);	
	}
	private static bool isFirst = true;
	public override  void OnMessage (IMessage message)
	{
		string messageName = message.Name;
		
		object body = message.Body;
		switch (messageName) {
		case "UpdateMessage":
			this.message = body.ToString ();
			downLoadName = body.ToString ();
			break;
		case "UpdateExtract":
			extractValue = float.Parse (body.ToString ());
			break;
		case "UpdateNetExtract":
            netExtractValue = float.Parse(body.ToString());
			break;
		case "UpdateDownload":
			downloadValue = float.Parse (body.ToString ());
			break;
		case "UpdateProgress":
			break;
		case "UpdateProgressValue":
			break;
		case "UpdateClose":
			CloseUI ();
			break;
		case "UpdateShow":
			// The body must be a boxed int, or the unboxing cast throws.
			_showType = (ShowType)((int)body);
			ShowUI ();
			break;
		case "UpdateLoadPercent":
            float percent = float.Parse(body.ToString());
			// Load progress only rises, and a lower report is logged but ignored.
			if(percent > loadPercent){
				loadPercent = percent;
			}
			Debug.Log("Load Progress:"+percent+"    "+Time.realtimeSinceStartup);
			break;
		}
		
	}
	
	float extractValue = 0;
	float downloadValue = 0;
	float netExtractValue = 0;
	float loadPercent = 0;
	void Update(){
		if(updateOver){
			return;
		}
		if(statusType != StatusType.Open){
			
			return;
		}
		if(mUI._labelTitle != null){
			mUI._labelTitle.text = message;
		}
		TweenValue(loadPercent,ref curLoad);
		if (_showType == ShowType.EnterGame) {
						TweenValue (downloadValue, ref curdown);			
						TweenValue (extractValue, ref curExtract);						
				}
		if(mUI._slider != null){
			float allLength = 0f;
			if (_showType == ShowType.EnterGame) {
								// The weights sum to 1. With extract and download at 1 and load at
								// 0.9, 0.3 + 0.3 + 0.36 = 0.96, which is short of the 0.98 finish.
								allLength = curExtract * 0.3f + curdown * 0.3f + curLoad * 0.4f;
						} else {
								allLength = curLoad;
						}

						mUI._slider.value = allLength;
						if (allLength > 0.98) {
								mUI._slider.value = 1f;
								// updateOver sends UpdateClose only once per show, and CloseUI
								// clears it.
								if (updateOver == false) {
										updateOver = true;
										AppFacade.Instance.SendMessageCommand ("UpdateClose", null);
								}
						}
				}
		}
		float curLoad = 0;
		float curExtract = 0;
		float netExtract = 0;
		float curdown = 0;
		UIUpdate mUI;
		void CloseUI(){
			if(statusType == StatusType.Close){
				return;
			}
			if(mUI.gameObject){
				UnityEngine.Object.Destroy(mUI.gameObject);
			}
			
			extractValue = 0;
			downloadValue = 0;
			loadPercent = 0;
			netExtractValue = 0;
			curdown = 0;
			curLoad = 0;
			curExtract = 0;
			curExtract = 0;
			statusType = StatusType.Close;
			updateOver = false;
		}
		void ShowUI(){
			if(statusType == StatusType.Open || statusType == StatusType.Loading){
				return;
			}
			// Loading blocks a second request while the panel is created asynchronously.
			statusType = StatusType.Loading;
			PanelMgr.CSCreatePanel("UpdateView/UI_Update",delegate(GameObject go) {

				mUI = go.GetComponent<UIUpdate>();
				mUI.Reset();
				UIPanel[] panels = go.GetComponentsInChildren<UIPanel>();

				foreach(UIPanel panel in panels)
				{
					// Adds 100 to each panel's depth and uses the result as its sortingOrder too.
					panel.depth+=100;
					panel.sortingOrder=panel.depth;
				}

				statusType = StatusType.Open;
			});
		}
		bool updateOver = false;
		/// <summary>
		/// Steps cur toward target without overshooting. The step is a random 0.0001 to 0.005 per
		/// frame for EnterGame and 0.005 otherwise, rising to 0.1 once target reaches 1, so from
		/// 0.5 a finished target is reached in about five frames.
		/// </summary>
		void TweenValue(float target,ref float cur){
			float addValue = 0;
			if (_showType == ShowType.EnterGame) {
		            addValue = UnityEngine.Random.Range(0.0001f,0.005f);
					if(target >= 1){
						addValue = 0.1f;
					}
			} else {
			        addValue = 0.005f;
					if(target >= 1){
						addValue = 0.1f;
					}
			}
			if(target > cur){
				cur += addValue;
				if(cur > target){
					cur = target;
				}
			}else{
				cur -= addValue;
				if(cur < target){
					cur = target;
				}
			}
		}
		
		private bool inited = false;
		
	}
