/*
 * Daily login pop-up whose label shows the given gold as extra free coins.
 */
using UnityEngine;
using LuaFramework;

// 每日登陆弹出
public class UILogin : MonoBehaviour 
{
	public UILabel mLabReward;

	public void OnUpdateReward(string gold)
	{
		mLabReward.text = "Extra free " + gold + " coins";
	}
}
