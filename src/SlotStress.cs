/*
 * Measures how long simulated players last. GameStress creates personCount players, each a
 * PersonData with a bet of 1000 and 60 bets of starting gold, and runs them one after another
 * through PersonTest on the same record manager. It tracks the lowest and highest spin counts and
 * sorts each player's spin count into dataDict buckets by multiples of mulit. It then logs each
 * bucket with its share of players and running totals.
 */
using UnityEngine;
public class PersonData{
	public int bet;
	public float mulit;
	public long totalGold;
	public int spinCount;
	public int spinTotalCount;
	public PersonData(int b,float mu)
	{
		bet=b;
		mulit=mu;
		// Starting gold is b*mu truncated to an int, so 1000*60 gives 60000.
		totalGold=(int)(b*mu);
		spinCount=0;
		// Caps the spins for each player, so a player whose gold never runs out stops at 100000.
		spinTotalCount=100000;
	}
}
public class GameStress{
	static Data.Record mRecord=null;
	static LuaFramework.Manager.RecordManager mRecordMgr=null;


	/// <summary>
	/// RunStressCase resets this to bet*mulit at the start of each run, so this initial value is
	/// replaced before it is read.
	/// </summary>
	static int minCount = personCount;
	static int maxCount = 0;

	/// <summary>
	/// Running totals for the log: the players counted so far and the sum of their shares of
	/// personCount.
	/// </summary>
	static int countMulit=0;
	static float rate=0;

	static int bet=1000;
	static float mulit=60;


	/// <summary>
	/// Cleared with countMulit and rate at the start of each run.
	/// </summary>
	static System.Collections.Generic.Dictionary<long,int> dataDict=new System.Collections.Generic.Dictionary<long, int>();
	static int personCount=100;
	public static void RunStressCase (Data.Section section,LuaFramework.Manager.RecordManager record)
	{

		mRecordMgr=record;

		// minCount starts at bet*mulit (60000) and drops to any lower player spin count, while
		// maxCount starts at 0 and rises to the highest.
		minCount=(int)(bet*mulit);
		maxCount=0;
		dataDict.Clear();
		countMulit=0;
		rate=0;
		calculate(section,record);
		System.Collections.Generic.Dictionary<long,int> resultDict=LuaFramework.Util.SortDictionary_Asc(dataDict);
		System.Text.StringBuilder sbStr=new System.Text.StringBuilder();
		sbStr.Append("关卡名："+section.name+"\n");
		sbStr.Append("人数："+personCount+"\n");
		foreach(System.Collections.Generic.KeyValuePair<long,int>pair in resultDict)
		{
			countMulit+=pair.Value;
			// The sum only covers players who fell into a bucket, so players with fewer than mulit
			// spins keep SumPercent below 1.
			rate+=(float)pair.Value/(float)personCount;
			sbStr.Append(pair.Key+"==="+">"+pair.Value+" percent:"+(float)pair.Value/(float)personCount+"  SumCount:"+countMulit+"  SumPercent:"+rate+"\n");
		}
		sbStr.Append("最低次数："+minCount+"\n");
		sbStr.Append("最高次数："+maxCount+"\n");
		UnityEngine.Debug.Log(sbStr.ToString());
	}

	static void calculate(Data.Section section,LuaFramework.Manager.RecordManager record)
	{
		for(int i=0;i<personCount;i++)
		{
			// Each player gets a fresh PersonData and PersonTest, but all of them spin through the
			// record manager passed in, in turn.
			PersonData pd=new PersonData(bet,mulit);
			PersonTest pt=new PersonTest();
			pt.Run(section,record,ref pd);
			if(minCount>pd.spinCount)
			{
				minCount=pd.spinCount;
			}
			if(maxCount<pd.spinCount)
			{
				maxCount=pd.spinCount;
			}

			// Buckets compare spin counts with multiples of mulit. With mulit at 60, 250 spins
			// falls in [240, 300) and counts under key 4, while fewer than 60 spins match no
			// bucket.
			if(pd.spinCount>=pd.mulit && pd.spinCount<pd.mulit*2)
			{
				if(dataDict.ContainsKey(1))
				{
					dataDict[1]++;
				}
				else
				{
					dataDict.Add(1,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*2 && pd.spinCount<pd.mulit*3)
			{
				if(dataDict.ContainsKey(2))
				{
					dataDict[2]++;
				}
				else
				{
					dataDict.Add(2,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*3 && pd.spinCount<pd.mulit*4)
			{
				if(dataDict.ContainsKey(3))
				{
					dataDict[3]++;
				}
				else
				{
					dataDict.Add(3,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*4 && pd.spinCount<pd.mulit*5)
			{
				if(dataDict.ContainsKey(4))
				{
					dataDict[4]++;
				}
				else
				{
					dataDict.Add(4,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*5 && pd.spinCount<pd.mulit*10)
			{
				if(dataDict.ContainsKey(5))
				{
					dataDict[5]++;
				}
				else
				{
					dataDict.Add(5,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*10 && pd.spinCount<pd.mulit*15)
			{
				if(dataDict.ContainsKey(10))
				{
					dataDict[10]++;
				}
				else
				{
					dataDict.Add(10,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*15 && pd.spinCount<pd.mulit*20)
			{
				if(dataDict.ContainsKey(15))
				{
					dataDict[15]++;
				}
				else
				{
					dataDict.Add(15,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*20 && pd.spinCount<pd.mulit*30)
			{
				if(dataDict.ContainsKey(20))
				{
					dataDict[20]++;
				}
				else
				{
					dataDict.Add(20,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*30 && pd.spinCount<pd.mulit*50)
			{
				if(dataDict.ContainsKey(30))
				{
					dataDict[30]++;
				}
				else
				{
					dataDict.Add(30,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*50 && pd.spinCount<pd.mulit*100)
			{
				if(dataDict.ContainsKey(50))
				{
					dataDict[50]++;
				}
				else
				{
					dataDict.Add(50,1);
				}
			}
			else if(pd.spinCount>=pd.mulit*100 && pd.spinCount<pd.mulit*2000)
			{
				// Key 100 covers 100 to 2000 multiples (6000 to 119999 spins), which includes any
				// player stopped by the 100000 spin cap.
				if(dataDict.ContainsKey(100))
				{
					dataDict[100]++;
				}
				else
				{
					dataDict.Add(100,1);
				}
			}

		}
	}
	
}
