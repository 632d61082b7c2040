/*
 * Simulates spins on the record manager and logs the return and pay distribution for a level.
 * RunRate resets every counter and then calls CalculateResult until totalCost reaches totleRound.
 * CalculateResult draws one spin, counts it in actualRound, and adds to totalCost only when the
 * spin's own freespinTimes is 0. After the loop, RunRate builds the report from the tallies
 * CalculateResult filled: counts per pay value, hits and pays per paytable, and free-spin and
 * bonus totals. Pays are ten times the bet multiple, which is why the report divides by 10.
 */
using UnityEngine;
public class GameRunRate{
	static Data.Record mRecord=null;
	static LuaFramework.Manager.RecordManager mRecordMgr=null;
	/// <summary>
	/// Count of spins for each totalPays value, including 0 and bonus-adjusted pays.
	/// </summary>
	static System.Collections.Generic.Dictionary<long,int> recordDict=new System.Collections.Generic.Dictionary<long, int>();
	/// <summary>
	/// Maps a paytable id to its number of positive-pay hits. paytableRateDict holds the summed
	/// pays under the same keys, and both are updated together so their keys always match.
	/// </summary>
	static System.Collections.Generic.Dictionary<long,int> paytableDict=new System.Collections.Generic.Dictionary<long, int>();
	static System.Collections.Generic.Dictionary<long,long> paytableRateDict=new System.Collections.Generic.Dictionary<long, long>();
	static long totalWin=0;
	static int totalWinCount=0;
	static int totleRound=200000;  //下注次数
	static int actualRound=0;     //真实次数
	/// <summary>
	/// Counts only spins whose current freespinTimes is 0. The main loop compares this count, not
	/// actualRound, against totleRound.
	/// </summary>
	static long totalCost=0;
	static int countZero;
	static int freespinTimes=0;
	static int freespinCount=0;
	static int freespinWinCount=0;
	static float freespinRate=0;
	static float freespinWin=0;
	static int bonusCount=0;
	static long bonusWinBet=0;
	static float bonusWinRate=0;
	static float totalWinRate=0;
	static float percentWinRate=0;
	public static void RunRate (Data.Section section,LuaFramework.Manager.RecordManager record)
	{
		
		mRecordMgr=record;
		recordDict.Clear();
		paytableDict.Clear();
		paytableRateDict.Clear();

		totalWinCount=0;
		totalWin=0;
		totalCost=0;
		countZero=0;
		actualRound=0;
		totalWinRate=0f;
		percentWinRate=0f;
		freespinTimes=0;
		freespinWinCount=0;
		bonusCount=0;
		bonusWinBet=0;
		bonusWinRate=0;
		freespinWin=0;
		// With totleRound at 200000, the loop stops after 200000 such spins, and actualRound ends
		// at that number plus every spin drawn with freespinTimes above 0.
		while(totalCost<totleRound)
		{
			CalculateResult();
		}
		
		System.Collections.Generic.Dictionary<long,int> resultDict=LuaFramework.Util.SortDictionary_Asc(recordDict);
		System.Text.StringBuilder sbStr=new System.Text.StringBuilder();

		sbStr.Append("关卡名："+section.name+"\n");
		// The count of winning spins.
		sbStr.Append("赢钱次数："+totalWinCount+"\n");
		sbStr.Append("实际次数："+actualRound+"\n");
		// Total pays per paid spin in bet multiples. For example, a totalWin of 1,900,000 over
		// 200000*10 gives 0.95.
		sbStr.Append("赔  率："+(float)(totalWin)/((float)(totleRound*10))+"\n");
		sbStr.Append("赢钱概率(win>0)："+(float)totalWinCount/((float)actualRound)+"\n");
		foreach(System.Collections.Generic.KeyValuePair<long,int>pair in resultDict)
		{
			// Return from one pay value per actual spin, which totalWinRate adds up row by row.
			// For example, key 50 seen 400 times in 250000 spins gives 50*400/2500000 = 0.008.
			float rate=(float)(pair.Key)*((float)pair.Value)/(actualRound*10);
			totalWinRate+=rate;
			sbStr.Append(pair.Key/10f+" :"+pair.Value);
			// The cast to decimal makes small frequencies print as plain digits, not in the
			// exponent form that float's ToString can use.
			sbStr.Append("==>>"+((decimal)(((float)pair.Value)/(float)actualRound)).ToString());
			sbStr.Append("==>>"+rate);
			sbStr.Append("==>>"+totalWinRate);
			// This pay value's share of totalWin. If totalWin is 0, the float division gives NaN
			// or infinity instead of throwing.
			float percentRate=1f*pair.Key*pair.Value/(totalWin);
			percentWinRate+=percentRate;
			sbStr.Append("==>>"+percentRate);
			sbStr.Append("==>>"+percentWinRate+"\n");
		}


		sbStr.Append("Paytable Rate:\n");
		System.Collections.Generic.Dictionary<long,int> paytableResultDict=LuaFramework.Util.SortDictionary_Asc(paytableDict);
		foreach(System.Collections.Generic.KeyValuePair<long,int>pair in paytableResultDict)
		{
			// The paytable's summed pays over actualRound*10, on the same scale as the per-value
			// rate above.
			float rate=1f*paytableRateDict[pair.Key]/(actualRound*10);
			sbStr.Append(pair.Key+" : "+pair.Value+"    countRate:"+((decimal)(((float)pair.Value)/(float)actualRound)).ToString()+"    payRate:"+rate+"\n");
		}
		// The bonus spins' return per actual spin, on the same x10 scale as payRate.
		bonusWinRate=1f*bonusWinBet/(actualRound*10);
		sbStr.Append("bonus:     "+bonusCount+"   "+((float)bonusCount/(float)actualRound)+"        "+bonusWinRate+"\n");
		sbStr.Append("freespin:     "+freespinWinCount+"   "+((float)freespinWinCount/(float)actualRound)+"        "+freespinWin+"\n");
		sbStr.Append("freespinTimes:     "+freespinTimes+"\n");
		UnityEngine.Debug.Log(sbStr.ToString());
	}


	static void CalculateResult()
	{
		actualRound++;
		mRecordMgr.CalculateRecord(null);
		mRecord=mRecordMgr.GetSpinRecord();
		if(mRecord.currRecord.freespinTimes>0)
		{
		}
		else
		{
			totalCost++;
		}
		if(mRecord.currRecord.totalPays==0)
		{
			countZero++;
		}
		if(mRecord.currRecord.isMatch)
		{
			// Only hits with positive pays are tallied, so a paytable whose hits all pay 0 never
			// gets a key.
			foreach(Data.HitInfo info in mRecord.currRecord.hitInfoList)
			{
				int paytableId=info.paytable.id;
				long returnRate=info.pays;
				if(returnRate>0)
				{
					if(paytableDict.ContainsKey(paytableId))
					{
						paytableDict[paytableId]++;
						paytableRateDict[paytableId]+=returnRate;
					}
					else
					{
						paytableDict.Add(paytableId,1);
						paytableRateDict.Add(paytableId,returnRate);
					}
				}
			}
		}
		// Counts spins after which the free-spin count goes up, whether it started at 0 or not.
		if(mRecord.nextRecord.freespinTimes>mRecord.currRecord.freespinTimes)
		{
			freespinTimes++;
		}
		if(mRecord!=null && mRecord.currRecord.isMatch)
		{
			if(mRecord.currRecord.freespinTimes>0)
			{
				freespinWinCount++;
				freespinWin+=mRecord.currRecord.totalPays;
			}
			// The bonus changes totalPays on the record itself, before totalWin and recordDict
			// read it, so both include the bonus, while freespinWin was added before the change.
			// For example, pays of 20 become 50 with a Multiple bonus value of 3, or 40 with a
			// bonusBet of 2.
			if(mRecord.currRecord.isBonus)
			{
				bonusCount++;
				if(mRecord.currRecord.bonusType==Data.BonusType.Multiple)
				{
					mRecord.currRecord.totalPays+=mRecord.currRecord.bonus.value*10;
				}
				else
				{
					mRecord.currRecord.totalPays*=mRecord.currRecord.bonusBet;
				}
				bonusWinBet+=mRecord.currRecord.totalPays;
			}
			if(mRecord.currRecord.totalPays>0)
			{
				totalWinCount++;
				totalWin+=(mRecord.currRecord.totalPays);
			}
		}
		if(recordDict.ContainsKey(mRecord.currRecord.totalPays))
		{
			recordDict[mRecord.currRecord.totalPays]++;
		}
		else
		{
			recordDict.Add(mRecord.currRecord.totalPays,1);
		}

	}
}
