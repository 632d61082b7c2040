/*
 * Base result step that publishes a finished spin. Shower copies generated and analysed data into
 * currRecord, runs the current-round and next-round hooks that subclasses extend, and finally
 * saves this spin's stops in lastRecord. The order matters: CalculateCurrRound reads nextRecord
 * before CalculateNextRonud replaces it, so currRecord shows the values carried into this spin.
 */
using UnityEngine;
using Data;
using LuaFramework;

namespace Slots
{
	public class ShowBase : IShower
	{
		/// <summary>
		/// 计算信息转移到当前局中
		/// </summary>
		public ShowBase()
		{
		}

		public Record Shower(Record record,SlotMachine slot)
		{
			// These are virtual calls, so the overrides in subclasses run here even when a
			// subclass's own Shower, declared with new, is the one called.
			CalculateBase(ref record, slot);
			CalculateCurrRound(ref record, slot);
			CalculateNextRonud(ref record, slot);
			CalculateLastRonud(ref record, slot);
			return record;
		}

		protected virtual void CalculateBase(ref Record record, SlotMachine slot)
		{
			// Lists are assigned by reference, so currRecord and lastRecord share the list objects
			// held in generateRecord.
			record.currRecord.originList = record.generateRecord.originList;
			record.currRecord.randomList = record.generateRecord.randomList;
			record.currRecord.comboInfoList = record.analyseRecord.comboInfoList;
			record.currRecord.flashList = record.analyseRecord.flashList;
			record.currRecord.hitInfoList = record.analyseRecord.hitInfoList;
			record.currRecord.totalPays = record.analyseRecord.totalBetPays;
			record.currRecord.isMatch = record.analyseRecord.isMatch;
			record.currRecord.isBonus = record.analyseRecord.isBonus;
			record.currRecord.bonusType = record.analyseRecord.bonusType;
			record.currRecord.bonusBet = record.analyseRecord.bonusBet;
			// The bonus prize is drawn from the section's bonus table by its weights.
			if (record.currRecord.isBonus)
			{
				record.currRecord.bonus = slot.GetSection().bonus[Util.GetSpinResultByWeight(slot.GetSection().bonusWeight)];
			}
			record.currRecord.isPaytable = record.analyseRecord.isPaytable;
		}

		protected virtual void CalculateCurrRound(ref Record record, SlotMachine slot)
		{
		}

		protected virtual void CalculateNextRonud(ref Record record, SlotMachine slot)
		{
		}

		protected virtual void CalculateLastRonud(ref Record record, SlotMachine slot)
		{
			// GenDefaultModifier reads lastRecord.originList on the next spin.
			record.lastRecord.originList = record.generateRecord.originList;
			record.lastRecord.randomList = record.generateRecord.randomList;
		}
	}
}
