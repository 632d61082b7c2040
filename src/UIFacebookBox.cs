/*
 * Fills a Facebook connect box from a FacebookBox entry and wires its connect button to the
 * caller's handler with the tag "connect". A null entry logs an error and leaves the box
 * unchanged.
 */
using System;
using UnityEngine;
using LuaFramework;
using LuaFramework.Manager;
using Data;

public class UIFacebookBox : MonoBehaviour {

    public UILabel mLabDescript;
    public UILabel mLabBonus;
	public GameObject mObjConnect;

    public void Init(FacebookBox box, Action<GameObject, object> OnClickEvent)
    {
        if (box == null)
        {
            Debug.LogError("=============mailbox error null");
            return;
        }

        mLabDescript.text = box.descript;
        mLabBonus.text = Util.ConvertToFormatWithOut(box.bonus.ToString());
        Util.AddClick(mObjConnect, OnClickEvent, "connect");
    }
}
