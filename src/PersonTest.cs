/*
 * Plays one simulated player until the spin cap is reached or gold falls below one bet. Each spin,
 * free or not, charges pd.bet and credits totalPays*bet/10, so pays of 25 on a 1000 bet return
 * 2500.
 */
using UnityEngine;
public class PersonTest{
	Data.Record mRecord;
	LuaFramework.Manager.RecordManager mRecordMgr;
	public void Run (Data.Section section,LuaFramework.Manager.RecordManager record,ref PersonData pd)
	{
		
		mRecordMgr=record;
		while(pd.spinCount<pd.spinTotalCount && pd.totalGold>=pd.bet)
		{
			CalculateResult(ref pd);
		}
	}
	void CalculateResult(ref PersonData pd)
	{
		pd.spinCount++;
		pd.totalGold=pd.totalGold-pd.bet;
		mRecordMgr.CalculateRecord(null);
		mRecord=mRecordMgr.GetSpinRecord();
		if(mRecord.currRecord.totalPays>0)
		{
			pd.totalGold+=(mRecord.currRecord.totalPays*pd.bet/10);
		}
	}
}
