/*
 * Copies locked stops carried in nextRecord over the freshly generated randomList, and sets
 * isInheritor when any were applied.
 */
using UnityEngine;
using Data;

namespace Slots
{
	public class GenDefaultInheritor : IGenerator
	{
		/// <summary>
		/// 信息转移，前局结果转移到当局
		/// </summary>
		public GenDefaultInheritor()
		{
		}

		public Record Generate(Record record, SlotMachine slot)
		{
			record.generateRecord.isInheritor = false;
			if (record.nextRecord.lockIdList.Count > 0)
			{
				for (int i = 0; i < record.nextRecord.lockIdList.Count; i++)
				{
					// lockIdList holds wheel indexes and lockValList the matching stop positions,
					// so the two lists must stay the same length.
					record.generateRecord.randomList[record.nextRecord.lockIdList[i]] = record.nextRecord.lockValList[i];
				}
				record.generateRecord.isInheritor = true;
			}
			return record;
		}
	}
}
