/*
 * Wraps one slot-machine spin result and answers display questions about it: wins, free spins,
 * locked wheels, bonuses, combos, wheel offsets and which symbols to light. Init must run first;
 * it reads the current section from DataMgr and builds the SlotMachine. Each CalculateRecord call
 * then replaces the shared mRecord, and every query below reads that record. Most queries go to
 * currRecord, some to nextRecord, analyseRecord or generateRecord, and a few read the section
 * straight from DataMgr instead of the mSection copy.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;
using Slots;
using Data;

namespace LuaFramework.Manager
{
    /// <summary>
    /// Holds the section and machine set up by Init and the record from the last CalculateRecord;
    /// every record query throws NullReferenceException until CalculateRecord has run once.
    /// </summary>
    public class RecordManager : AppView
    {
        //一次转动的结果
        Record mRecord;

        /// <summary>
        /// The section read in Init; the combo, roll-wheel and highlight methods read wheel and
        /// symbol data from it.
        /// </summary>
        Section mSection;

        /// <summary>
        /// The machine used for play; Init replaces any debug-run machine with a new one at its
        /// end.
        /// </summary>
        SlotMachine machine;

        public RecordManager()
        {
        }

        //开始计算
        public void Init()
        {
            mSection = DataMgr.GetSection();
            // The developer statistics run on their own machine and log to Debug.Log; play starts on a fresh one.
            if (AppConst.DebugRunRate)
            {
                machine = SlotMachineFactory.Create (mSection);
                GamePaytable.RunGameCase(mSection, this);
                GameRunRate.RunRate(mSection, this);
                GameStress.RunStressCase(mSection, this);
            }
            machine = SlotMachineFactory.Create (DataMgr.GetSection());
        }

        public void CalculateRecord (List<int> testResult = null)
        {
            // A null testResult is passed straight to the machine, and the new record replaces the
            // previous one for all later queries.
            mRecord = machine.GetResult(testResult);
        }

        public Data.Record GetSpinRecord()
        {
            if (mRecord != null) {
                return mRecord;
            }
            return null;
        }

        public Data.Section GetSection()
        {
            return mSection;
        }

        public List<HitInfo> GetHitInfos()
        {
            return mRecord.currRecord.hitInfoList;
        }

        /// <summary>
        /// 普通
        /// </summary>
        public bool IsWin { get { return mRecord.currRecord.isMatch; } }
        /// <summary>
        /// Pays are scaled by the current bet and divided by 10 with integer division, e.g.
        /// totalPays 25 at bet 4 gives 100 / 10 = 10 gold; pays 3 at bet 3 gives 9 / 10 = 0, so
        /// IsWinGold is false.
        /// </summary>
        public long WinGolds { get { return mRecord.currRecord.totalPays*PlayerInfoManager.Instance.PlayerInfo._gateInfo.GetCurBet() / 10; } }
        public bool IsWinGold { get { return WinGolds > 0; } }
        /// <summary>
        /// A small win is a positive pay below the section's bigWin threshold; a big win is one at
        /// or above it.
        /// </summary>
        public bool IsLittleWin { get { return mRecord.currRecord.totalPays > 0 && mRecord.currRecord.totalPays < DataMgr.GetSection().bigWin; } }
        /// <summary>
        /// Reads the threshold from DataMgr's current section on each call, not from mSection.
        /// </summary>
        public bool IsBigWin { get { return mRecord.currRecord.totalPays >= DataMgr.GetSection().bigWin; } }

        public bool IsCurrFreespin { get { return mRecord.currRecord.freespinTimes > 0; } }
        public int CurrFreespinTimes { get { return mRecord.currRecord.freespinTimes; } }

        public int NextFreespinTimes { get { return mRecord.nextRecord.freespinTimes; } }
		/// <summary>
		/// Reads the analysed record, while the other Next properties read nextRecord.
		/// </summary>
		public int NextNewFreespinTimes { get { return mRecord.analyseRecord.freespinTimes; } }
        public bool IsNextFreespin { get { return mRecord.nextRecord.freespinTimes > 0; } }
        /// <summary>
        /// True only when the count grows, e.g. 2 now and 5 next; spending a spin from 3 to 2 gives
        /// false.
        /// </summary>
        public bool IsNewFreespin { get { return mRecord.nextRecord.freespinTimes > mRecord.currRecord.freespinTimes; } }

        public bool IsCurrLockWheel(int id)
        {
            return mRecord.currRecord.lockIdList.Contains(id);
        }
        public bool IsNextLockWheel(int id)
        {
            return mRecord.nextRecord.lockIdList.Contains(id);
        }
        /// <summary>
        /// 转轮解锁
        /// </summary>
        public bool IsCurrUnLockWheel(int id)
        {
            // True for a wheel left out of the lock list while at least one other wheel is locked
            // this spin.
            return IsCurrLockRound && !IsCurrLockWheel(id);
        }
        public bool IsCurrLockRound { get { return mRecord.currRecord.lockIdList.Count > 0; } }
        public bool IsNextLockRound { get { return mRecord.nextRecord.lockIdList.Count > 0; } }
        /// <summary>
        /// Compares list sizes only, so true when the next spin locks more wheels than this one.
        /// </summary>
        public bool IsLockListAdd { get { return mRecord.nextRecord.lockIdList.Count > mRecord.currRecord.lockIdList.Count; } }
        //获取单子锁，或所有子锁
        public LockType GetLockType()
        {
            // Returns SINGLE whatever the record holds.
            return LockType.SINGLE;
        }

        public bool IsBonus { get { return mRecord.currRecord.isBonus; } }
        //bonus
        public BonusType GetBonusType()
        {
            return mRecord.currRecord.bonusType;
        }
        public int GetBonusValue()
        {
			return mRecord.currRecord.bonusBet;
        }
        public Data.Bonus GetBonus()
        {
			return mRecord.currRecord.bonus;
        }
        public void CalculateBonus()
        {
			if (mRecord.currRecord.bonusType == BonusType.LOWEST)
            {
				// LOWEST adds the bonus value in pay units; the factor 10 cancels WinGolds'
				// division, so value 7 at bet 2 adds 14 gold.
				mRecord.currRecord.totalPays += mRecord.currRecord.bonus.value*10;
            }
			else if (mRecord.currRecord.bonusType == BonusType.WHEEL)
            {
				// WHEEL and SELFROLL both multiply the accumulated pays by bonusBet, e.g. 30 times
				// 3 gives 90. Calling this twice applies the bonus twice.
				mRecord.currRecord.totalPays = mRecord.currRecord.totalPays * mRecord.currRecord.bonusBet;
            }
			else if (mRecord.currRecord.bonusType == BonusType.SELFROLL)
            {
				mRecord.currRecord.totalPays *= mRecord.currRecord.bonusBet;
            }
        }

        /// <summary>
        /// 是否是bonus转轮
        /// </summary>
        public bool IsBonusWheel(int id)
        {
            // Reads the wheel list from DataMgr's current section; an id outside it throws.
            return DataMgr.GetSection().wheels.wheelList[id].wheelType == WheelType.BONUS ;
        }

        /// <summary>
        /// 是否有combo
        /// </summary>
        public bool IsComboModel { get { return mRecord.currRecord.comboInfoList.Count > 0; } }

        /// <summary>
        /// 是否是combo成员
        /// </summary>
        public bool IsComboWheel(int id)
        {
            bool res = false;

            //计算命中的combo

			foreach (Data.ComboInfo info in mRecord.currRecord.comboInfoList)
            {
				// Matches the first combo info flagged isCombo whose combo symbol list has no more
				// entries than id.
				if (info.isCombo && id >= info.combo.combos.Count)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        public float GetComboTime(int id)
        {
            Data.ComboInfo combo = null;
            // Same search as IsComboWheel; returns that combo's roll time, or 0 when nothing
            // matches.
            foreach (Data.ComboInfo info in mRecord.currRecord.comboInfoList)
            {
                if (info.isCombo && id >= info.combo.combos.Count)
                {
                    combo = info;
                    break;
                }
            }

            if (combo != null)
            {
                return combo.combo.rollTime;
            }

            return 0;
        }

        /// <summary>
        /// 获取combo级别
        /// </summary>
        public ComboLevel GetComboLevel(int id)
        {
            Data.ComboInfo combo = null;
            // Same search again; Prime is the fallback level when no combo info matches.
            foreach (Data.ComboInfo info in mRecord.currRecord.comboInfoList)
            {
                if (info.isCombo && id >= info.combo.combos.Count)
                {
                    combo = info;
                    break;
                }
            }

            if (combo != null)
            {
                return combo.combo.comboLevel;
            }
            return Data.ComboLevel.Prime;
        }

        public bool IsComboWheelOne (int id)
        {
            bool isCombo = false;
            // Checks whether wheels 0 through id, read at generateRecord.randomList, show the
            // first id+1 symbols of any section combo. E.g. combo [3,3,5] with id 1 and wheels 0
            // and 1 on symbol 3 gives true; an id at or past the combo's length never matches.
            foreach (Data.Combo iter in mSection.combos)
            {
                bool bMatch = true;
                for (int i = 0; i <= id; i++)
                {
                    // The symbol is looked up by the wheel's generated stop index.
                    int sym = mSection.wheels.wheelList[i].symbolList[mRecord.generateRecord.randomList[i]];

                    if (i < iter.combos.Count)
                    {
                        if (iter.combos[i] != sym)
                        {
                            bMatch = false;
                            break;
                        }
                    }
                    else
                    {
                        bMatch = false;
                    }
                }

                if (bMatch)
                {
                    isCombo = bMatch;
                    break;
                }
            }
            return isCombo;
        }

        public RollWheel GetRollWheel(int idx)
        {
            // Only the upper bound is checked, so an index past the end returns null.
            if (idx < mSection.rollWheelList.Count)
            {
                return mSection.rollWheelList[idx];
            }
            return null;
        }

        /// <summary>
        /// 转轮是否进行偏移
        /// </summary>
        public bool IsWheelOffset(int id)
        {
            // An id outside either list counts as not offset instead of throwing.
            if (id >= mRecord.currRecord.randomList.Count || id >= mRecord.currRecord.originList.Count)
            {
                return false;
            }

            // A wheel is offset when its result index differs from its origin index.
            if (mRecord.currRecord.randomList[id] != mRecord.currRecord.originList[id])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取偏移前的角度
        /// </summary>
        public float GetAngleBeforeOffset(int id)
        {
            // The angles come from WheelMgr for this wheel's result index here and its origin
            // index below.
            var index = mRecord.currRecord.randomList[id];
            return WheelMgr.GetAngleByIndex(index, id);
        }

        /// <summary>
        /// 获取偏移后的角度
        /// </summary>
        public float GetAngleAfterOffset(int id)
        {
            var index = mRecord.currRecord.originList[id];
            return WheelMgr.GetAngleByIndex(index, id);
        }

        /// <summary>
        /// 获取单子或整行偏移
        /// </summary>
        public OffsetType GetOffsetType()
        {
            // Comes from generateRecord, not from currRecord.
            return mRecord.generateRecord.offsetType;
        }

        /// <summary>
        /// 获取偏移方向
        /// </summary>
        public bool GetOffsetDirection(int id)
        {
            // Both indices are turned into degrees with this wheel's per-symbol angle.
            float resultAngle = mRecord.currRecord.randomList[id] * WheelMgr.AnglePerSymbol(id);
            float originAngle = mRecord.currRecord.originList[id] * WheelMgr.AnglePerSymbol(id);

            // The indices in degrees are compared against the per-symbol angle. When the gap is
            // larger, originAngle moves by 360 so the sign of the difference shows the shorter turn.
            // The result is true when the result index is ahead of the origin.
            if (Mathf.Abs(resultAngle - originAngle) > WheelMgr.AnglePerSymbol(id))
            {
                // With 12 symbols at 30° each, result 0 (0°) and origin 11 (330°) differ by 330,
                // so origin becomes -30 and 0 - (-30) = 30 gives true.
                if (resultAngle > originAngle)
                {
                    originAngle += 360;
                }
                else
                {
                    originAngle -= 360;
                }
            }

            return (resultAngle - originAngle) > 0;
        }

        public bool GetOffsetSpringStrong()
        {
            return DataMgr.GetSection().id == 6; //元素轮盘
        }

        /// <summary>
        /// 计算单个转轮的高亮
        /// </summary>
        public void CalculateBrightItem(ref List<int> rewardList, ref List<int> brightList, int id)
        {
			// Adds this wheel's symbol indices to rewardList for full light and to brightList for
			// highlight. Both lists are shared across calls, so repeated indices are skipped.
			Data.Wheel wheel = mSection.wheels.wheelList[id];
            if (wheel.wheelType == Data.WheelType.BONUS)
            {
                // Bonus wheels copy the whole flash list into one list and stop, with no three-row
                // window.
                if (mRecord.currRecord.isMatch)
                {
                    rewardList.AddRange(mRecord.currRecord.flashList);
                }
                else
                {
                    brightList.AddRange(mRecord.currRecord.flashList);
                }
                return;
            }

            if (mRecord.currRecord.isMatch)
            {
                if (mRecord.currRecord.hitInfoList.Count > 0)
                {
					foreach (HitInfo info in mRecord.currRecord.hitInfoList)
                    {
                        List<int> firstSymbolIndexOffsets = info.realResult;

                        // Paytable hits skip wheels the hit line doesn't reach.
                        if (info.isPaytable)
                        {
                            if (id >= info.hitLine.cells.Count)
                            {
                                continue;
                            }

                            var cell = info.hitLine.cells[id];
                            // The window starts cell rows above the hit symbol and wraps, e.g.
                            // with 20 symbols, realResult 0 and cell 1, start -1 becomes 19 and
                            // the rows are 19, 0, 1.
                            var startIndex = firstSymbolIndexOffsets[id] - cell;
                            if (startIndex < 0)
                            {
                                startIndex += mSection.wheels.wheelList[id].symbolList.Count;
                            }
                            for (int i = 0; i < 3; i++)
                            {
                                var index = startIndex + i;
                                if (index >= wheel.symbolList.Count)
                                {
                                    index -= wheel.symbolList.Count;
                                }

                                if (i == cell)
                                {
                                    // Only the hit row can be fully lit, and only when flashIcons
                                    // holds this index at this wheel's slot.
                                    if (info.flashIcons.Count > id && info.flashIcons.Contains(index) && info.flashIcons[id] == index && !rewardList.Contains(index))
                                    {
                                        rewardList.Add(index); // 全亮
                                    }
                                        
                                    // Adds an index to brightList only when it is in neither list,
                                    // and drops it from brightList once rewardList has it, so the
                                    // two lists do not share an index of this window.
                                    if (!brightList.Contains(index))
                                    {
                                        if (!rewardList.Contains(index))
                                        {
                                            brightList.Add(index);
                                        }
                                    }
                                    else if (rewardList.Contains(index))
                                    {
                                        brightList.Remove(index);
                                    }
                                }
                                else
                                {
                                    if (!brightList.Contains(index))
                                    {
                                        if (!rewardList.Contains(index))
                                        {
                                            brightList.Add(index);
                                        }
                                    }
                                    else if (rewardList.Contains(index))
                                    {
                                        brightList.Remove(index);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For other hits, this wheel's flash icon is fully lit unless it is
                            // negative or already present; unlike paytable hits, hitLine.cells[id]
                            // is read without a count check.
                            if (info.flashIcons.Count > id)
                            {
                                var icon = info.flashIcons[id];
                                if (!rewardList.Contains(icon) && icon >= 0)
                                {
                                    rewardList.Add(icon);
                                }
                            }
							var cell = info.hitLine.cells[id];
							var startIndex = firstSymbolIndexOffsets[id] - cell;
							if (startIndex < 0)
							{
								startIndex += wheel.symbolList.Count;
							}
							for (int i = 0; i < 3; i++)
							{
								var index = startIndex + i;
								if (index >= wheel.symbolList.Count)
								{
									index -= wheel.symbolList.Count;
								}

								if (!brightList.Contains(index))
								{
									if (!rewardList.Contains(index))
									{
										brightList.Add(index);
									}
								}
								else if (rewardList.Contains(index))
								{
									brightList.Remove(index);
								}
							}
                        }
                    }
                }
                else
                {
                    List<int> firstSymbolIndexOffsets = mRecord.currRecord.originList;

                    // With a match but no hit infos, the origin index is the middle row, so the
                    // window starts one row above it.
                    var startIndex = firstSymbolIndexOffsets[id] - 1;
                    if (startIndex < 0)
                    {
                        startIndex += wheel.symbolList.Count;
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        var index = startIndex + i;
                        if (index >= wheel.symbolList.Count)
                        {
                            index -= wheel.symbolList.Count;
                        }

                        // Full light needs the index to be in flashList and also to sit at this
                        // wheel's position in it.
                        if (mRecord.currRecord.flashList.Contains(index) && mRecord.currRecord.flashList[id] == index && !rewardList.Contains(index))
                        {
                            rewardList.Add(index);
                        }

                        if (!brightList.Contains(index))
                        {
                            if (!rewardList.Contains(index))
                            {
                                brightList.Add(index);
                            }
                        }
                        else if (rewardList.Contains(index))
                        {
                            brightList.Remove(index);
                        }
                    }
                }
            }
            else
            {
                List<int> firstSymbolIndexOffsets = mRecord.currRecord.originList;

                // A losing spin highlights the three rows around the origin index and fills no
                // rewards.
                var startIndex = firstSymbolIndexOffsets[id] - 1;
                if (startIndex < 0)
                {
                    startIndex += wheel.symbolList.Count;
                }
                for (int i = 0; i < 3; i++)
                {
                    var index = startIndex + i;
                    if (index >= wheel.symbolList.Count)
                    {
                        index -= wheel.symbolList.Count;
                        
                    }
                    if (!brightList.Contains(index))
                    {
                        brightList.Add(index);					
                    }
                }
            }
        }
    }
}
