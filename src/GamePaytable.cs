/*
 * Feeds fixed symbol outcomes for a level through the record manager and logs what each one pays.
 * RunGameCase stores the section and the manager in static fields and picks a case list by section
 * id through GetSectionList. It then hands each case to CalculateCase. CalculateCase turns each
 * wheel's symbol id into that symbol's position on the wheel, asks the manager to calculate that
 * stop, and stores the resulting totalPays in testCaseResult under the case's text form. These
 * static fields are shared state, so mSection and mRecordMgr must be set before GetSectionList or
 * CalculateCase runs, which RunGameCase does first.
 */
using UnityEngine;
public class GamePaytable{
	/// <summary>
	/// Holds the spin record of the most recent case. CalculateCase overwrites it on every call and
	/// reads totalPays from it, so its value only means something right after a case is calculated.
	/// </summary>
	static Data.Record mRecord=null;
	/// <summary>
	/// Read only by GetSectionList to choose the case list. RunGameCase sets it at the start of
	/// each run.
	/// </summary>
	static Data.Section mSection=null;
	/// <summary>
	/// Set by RunGameCase and used by CalculateCase. Every case in a run goes through this one
	/// instance, in list order.
	/// </summary>
	static LuaFramework.Manager.RecordManager mRecordMgr=null;
	/// <summary>
	/// Keyed by the outcome list as text. Cleared at the start of each run, so only the current
	/// level's cases are printed.
	/// </summary>
	static System.Collections.Generic.Dictionary<string,long> testCaseResult=new System.Collections.Generic.Dictionary<string, long>();
	/// <summary>
	/// Level ids without a case list give an empty list, so only the level name is logged.
	/// </summary>
	public static void RunGameCase (Data.Section section,LuaFramework.Manager.RecordManager record)
	{
		
		// Both fields must be set before the calls below, because GetSectionList reads mSection
		// and CalculateCase reads mRecordMgr instead of taking them as parameters.
		mRecordMgr=record;
		mSection=section;
		testCaseResult.Clear();

		// Cases run in list order. A case that appears twice in a list overwrites the earlier
		// entry's pays but keeps its first place in the log.
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=GetSectionList();
		foreach(System.Collections.Generic.List<int> resultList in testList)
		{
			CalculateCase(resultList,section);
		}
		System.Text.StringBuilder sbStr=new System.Text.StringBuilder();

		// A header line with the level name, followed by one line for each distinct case.
		sbStr.Append("关卡名："+section.name+"\n");
		// Numbering starts at 1 and counts distinct keys, not list entries, so a list with a
		// repeated case prints fewer lines than it has cases.
		int index=1;
		// Dictionary order here is insertion order in practice, so the numbering follows the order
		// the cases were first added in this run.
		foreach(System.Collections.Generic.KeyValuePair<string,long> pair in testCaseResult)
		{
			// Each line holds the running number, an arrow, the case text and that case's
			// totalPays.
			sbStr.Append(index+"==="+">"+pair.Key+" :"+pair.Value+"\n");
			index++;
		}

		// The whole report goes out as a single Unity console entry rather than one entry per
		// case.
		UnityEngine.Debug.Log(sbStr.ToString());
	}

	/// <summary>
	/// Calculates one case. resultList holds one symbol id per wheel, and entry i matches wheel i
	/// of section.wheels.wheelList. A case may have fewer entries than there are wheels, but an
	/// entry past the last wheel makes the indexer throw.
	/// </summary>
	static void CalculateCase(System.Collections.Generic.List<int> resultList,Data.Section section)
	{
		// Wheel positions handed to the record manager, with the same length and order as
		// resultList.
		System.Collections.Generic.List<int> mResultList=new System.Collections.Generic.List<int>();
		for(int i=0;i<resultList.Count;i++)
		{
			System.Collections.Generic.List<int> symbolList=section.wheels.wheelList[i].symbolList;
			// IndexOf returns the first position of the symbol, so a symbol placed more than once
			// on a wheel always maps to its earliest slot. For example, a wheel listing {3, 8, 5}
			// turns symbol 8 into position 1.
			int index=symbolList.IndexOf(resultList[i]);
			if(index!=-1)
			{
				mResultList.Add(index);
			}
			else
			{
				// A symbol absent from the wheel falls back to position 1, so the manager gets the
				// same input as for a symbol found at position 1.
				mResultList.Add(1);
			}
		}
		// The manager calculates the stop from these positions. GetSpinRecord is read afterwards,
		// so the two calls must stay in this order or the record would belong to the previous
		// case.
		mRecordMgr.CalculateRecord(mResultList);
		mRecord=mRecordMgr.GetSpinRecord();
		// The key is built from the symbol ids, not from the positions, so the log shows the case
		// as written in its list.
		string key=LuaFramework.Util.ListToString(resultList);
		// A case repeated in the list replaces the stored pays, so only its last result survives.
		if(testCaseResult.ContainsKey(key))
		{
			testCaseResult[key]=mRecord.currRecord.totalPays;
		}
		else
		{
			testCaseResult.Add(key,mRecord.currRecord.totalPays);
		}
	}


	/// <summary>
	/// Maps section ids 18 to 21 to their case lists. Each call builds a new list, so a caller can
	/// change the returned list without affecting later runs.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSectionList()
	{
		switch(mSection.id)
		{
		case 18:
			return GetSection18List();
		case 19:
			return GetSection19List();
		case 20:
			return GetSection20List();
		case 21:
			return GetSection21List();
		}
		return new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
	}

	/// <summary>
	/// Builds the 19 cases for section 18. Each case holds three symbol ids, one for each of the
	/// first three wheels, and the list is rebuilt on every call.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection18List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		// The cases go through several ids as three of a kind, then as two and one leading matches
		// with 0 filling the remaining wheels, plus some mixed lines.
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	8   ,	8   ,	8};
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	8   ,	8   ,	0};
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	8   ,	0   ,	0};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	7   ,	7   ,	0};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	7   ,	0   ,	0};
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	8   ,	8   ,	7};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	7   ,	8   ,	0};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	6   ,	6   ,	6};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	4   ,	4   ,	4};
		System.Collections.Generic.List<int> case11=new System.Collections.Generic.List<int>{	4   ,	6   ,	4};
		System.Collections.Generic.List<int> case12=new System.Collections.Generic.List<int>{	3   ,	3   ,	3};
		System.Collections.Generic.List<int> case13=new System.Collections.Generic.List<int>{	2   ,	2   ,	2};
		System.Collections.Generic.List<int> case14=new System.Collections.Generic.List<int>{	1   ,	1   ,	1};
		System.Collections.Generic.List<int> case15=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case16=new System.Collections.Generic.List<int>{	5   ,	5   ,	0};
		System.Collections.Generic.List<int> case17=new System.Collections.Generic.List<int>{	5   ,	0   ,	0};
		// Three different ids, so no symbol repeats across the wheels.
		System.Collections.Generic.List<int> case18=new System.Collections.Generic.List<int>{	1   ,	2   ,	3};
		System.Collections.Generic.List<int> case19=new System.Collections.Generic.List<int>{	8   ,	7   ,	7};
		// The order of these Add calls sets the order in which CalculateCase runs the cases and,
		// for keys seen for the first time, the numbering in the log.
		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		testList.Add(case11);
		testList.Add(case12);
		testList.Add(case13);
		testList.Add(case14);
		testList.Add(case15);
		testList.Add(case16);
		testList.Add(case17);
		testList.Add(case18);
		testList.Add(case19);
		return testList;
	}


	/// <summary>
	/// Ten cases for section 19, three ids each. They have the same shape as the section 18 list
	/// but no 0 fillers.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection19List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	8   ,	8   ,	8};
		// Mixes two ids on one line, with the same id on the outer wheels.
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	7   ,	8   ,	7};
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	4   ,	5   ,	4};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	3   ,	3   ,	3};
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	2   ,	2   ,	2};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	1   ,	1   ,	1};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	1   ,	2   ,	3};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	7   ,	8   ,	8};
		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		return testList;
	}

	/// <summary>
	/// Eleven cases for section 20, three ids each, with three-of-a-kind lines and a few lines that
	/// mix ids.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection20List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	1   ,	1   ,	1};
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	2   ,	2   ,	2};
		// 1,1,2 and 1,2,2 pair ids 1 and 2 with a different split across the wheels.
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	1   ,	1   ,	2};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	1   ,	2   ,	2};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	3   ,	3   ,	3};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	4   ,	4   ,	4};
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	3   ,	4   ,	3};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	6   ,	6   ,	6};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case11=new System.Collections.Generic.List<int>{	4   ,	5   ,	6};

		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		testList.Add(case11);
		return testList;
	}



	/// <summary>
	/// Thirteen cases for section 21, three ids each. 1,2,3 and 3,2,1 use the same ids in opposite
	/// wheel order.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection21List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	2   ,	2   ,	2};
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	4   ,	4   ,	4};
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	6   ,	6   ,	6};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	4   ,	5   ,	6};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	8   ,	8   ,	8};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	9  ,	9   ,	9};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	7   ,	8   ,	9};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	1   ,	1   ,	1};
		System.Collections.Generic.List<int> case11=new System.Collections.Generic.List<int>{	3   ,	3   ,	3};
		System.Collections.Generic.List<int> case12=new System.Collections.Generic.List<int>{	1   ,	2   ,	3};
		System.Collections.Generic.List<int> case13=new System.Collections.Generic.List<int>{	3   ,	2   ,	1};


		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		testList.Add(case11);
		testList.Add(case12);
		testList.Add(case13);
		return testList;
	}


	/// <summary>
	/// Twelve cases, three ids each, built the same way as the lists above.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection22List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	2   ,	2   ,	2};
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	2   ,	2   ,	3};
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	3   ,	3   ,	2};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	3   ,	3   ,	3};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	4   ,	4   ,	4};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	6   ,	6   ,	6};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	8   ,	8   ,	8};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	6   ,	7   ,	8};
		System.Collections.Generic.List<int> case11=new System.Collections.Generic.List<int>{	1   ,	1   ,	1};
		System.Collections.Generic.List<int> case12=new System.Collections.Generic.List<int>{	4   ,	5   ,	4};

		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		testList.Add(case11);
		testList.Add(case12);
		return testList;
	}


	/// <summary>
	/// Twelve cases, three ids each. The last case uses id 10 on every wheel.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection23List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	3   ,	3   ,	3};
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	3   ,	4   ,	3};
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	3   ,	4   ,	4};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	4   ,	4   ,	4};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	6   ,	6   ,	6};
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	5   ,	6   ,	6};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	8   ,	8   ,	8};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	9   ,	9   ,	9};
		System.Collections.Generic.List<int> case11=new System.Collections.Generic.List<int>{	7   ,	8   ,	9};
		System.Collections.Generic.List<int> case12=new System.Collections.Generic.List<int>{	10   ,	10   ,	10};


		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		testList.Add(case11);
		testList.Add(case12);
		return testList;
	}






	/// <summary>
	/// Eighteen cases, three ids each. Ten of them pair id 10 or 13 on the first wheel with 1, 2 or
	/// 3 in the middle and 11 or 12 on the third.
	/// </summary>
	static System.Collections.Generic.List<System.Collections.Generic.List<int>> GetSection24List()
	{
		System.Collections.Generic.List<System.Collections.Generic.List<int>> testList=new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
		System.Collections.Generic.List<int> case1=new System.Collections.Generic.List<int>{	10   ,	1   ,	12};
		System.Collections.Generic.List<int> case2=new System.Collections.Generic.List<int>{	10   ,	2   ,	12};
		System.Collections.Generic.List<int> case3=new System.Collections.Generic.List<int>{	10   ,	3   ,	12};
		System.Collections.Generic.List<int> case4=new System.Collections.Generic.List<int>{	13   ,	1   ,	11};
		System.Collections.Generic.List<int> case5=new System.Collections.Generic.List<int>{	13   ,	2   ,	11};
		System.Collections.Generic.List<int> case6=new System.Collections.Generic.List<int>{	13   ,	3   ,	11};
		// From here to case14 the list holds three-of-a-kind and mixed lines like the other lists,
		// and cases 15 to 18 return to the 10/13 pattern.
		System.Collections.Generic.List<int> case7=new System.Collections.Generic.List<int>{	4   ,	4   ,	4};
		System.Collections.Generic.List<int> case8=new System.Collections.Generic.List<int>{	5   ,	5   ,	5};
		System.Collections.Generic.List<int> case9=new System.Collections.Generic.List<int>{	4   ,	5   ,	5};
		System.Collections.Generic.List<int> case10=new System.Collections.Generic.List<int>{	6   ,	6   ,	6};
		System.Collections.Generic.List<int> case11=new System.Collections.Generic.List<int>{	7   ,	7   ,	7};
		System.Collections.Generic.List<int> case12=new System.Collections.Generic.List<int>{	8   ,	8   ,	8};
		System.Collections.Generic.List<int> case13=new System.Collections.Generic.List<int>{	6   ,	7   ,	8};
		System.Collections.Generic.List<int> case14=new System.Collections.Generic.List<int>{	9   ,	9   ,	9};
		System.Collections.Generic.List<int> case15=new System.Collections.Generic.List<int>{	10   ,	2   ,	11};
		System.Collections.Generic.List<int> case16=new System.Collections.Generic.List<int>{	13   ,	2   ,	12};
		System.Collections.Generic.List<int> case17=new System.Collections.Generic.List<int>{	13   ,	3   ,	12};
		System.Collections.Generic.List<int> case18=new System.Collections.Generic.List<int>{	10   ,	3   ,	11};


		testList.Add(case1);
		testList.Add(case2);
		testList.Add(case3);
		testList.Add(case4);
		testList.Add(case5);
		testList.Add(case6);
		testList.Add(case7);
		testList.Add(case8);
		testList.Add(case9);
		testList.Add(case10);
		testList.Add(case11);
		testList.Add(case12);
		testList.Add(case13);
		testList.Add(case14);
		testList.Add(case15);
		testList.Add(case16);
		testList.Add(case17);
		testList.Add(case18);
		return testList;
	}
}
