/*
 * Converts a level table from the XML asset mXml into JSON when the Generate button is pressed.
 * Each child of the root list element becomes a Level with five integer fields. The collected
 * Levels are written to level.txt under Util.DataPath, replacing any earlier file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Data;
using System.Xml;
using LuaFramework;

public class ReadLevel : MonoBehaviour
{
		public TextAsset mXml;
		List<int> mBetList = new List<int> ();

		// Use this for initialization
		void Start ()
		{
				mBetList.Clear ();
				mBetList.Add (50);
				mBetList.Add (100);
				mBetList.Add (500);
				mBetList.Add (1000);
				mBetList.Add (5000);
				mBetList.Add (10000);
				mBetList.Add (50000);
				mBetList.Add (100000);
				mBetList.Add (500000);
				mBetList.Add (1000000);
		
		}

		void OnGUI ()
		{
				if (GUI.Button (new Rect (0, 0, 100, 100), "Generate")) {
						LoadData (mXml);
				}
		}

		void LoadData (TextAsset textAsset)
		{
				XmlDocument xmlDocument = new XmlDocument ();
				// A null resolver keeps the parser from fetching external resources named in the
				// XML.
				xmlDocument.XmlResolver = null;
		
				// A null asset returns quietly, and text that fails to parse is logged with
				// nothing written.
				try {
						if (null != textAsset) {
								xmlDocument.LoadXml (textAsset.text);
						} else {
								return;
						}
			
				} catch (Exception e) {
						Debug.LogError (e.Message);
						return;
				}

						
				Levels levels = new Levels ();

				Level item;
				
				XmlElement xmllist = xmlDocument ["list"];
				
				foreach (XmlElement element in xmllist) {
						item = new Level ();
						
						item.idx = WSXmlTools.XmlGetInt (element, "level");
						item.exp = WSXmlTools.XmlGetInt (element, "exp");
						item.gold = WSXmlTools.XmlGetInt (element, "gold");
						item.vipPoint = WSXmlTools.XmlGetInt (element, "vipPoint");
						item.maxBet = WSXmlTools.XmlGetInt (element, "maxBet");
						
						levels.level.Add (item);
				}

				
				string slotText = JsonUtility.ToJson (levels);
				File.WriteAllText (Util.DataPath + "level.txt", slotText);
		}
	
}
