/*
 * Result step that returns the record without changing any of its parts.
 */
using UnityEngine;
using Data;

namespace Slots
{
	public class ShowDoNothing : IShower
	{
		public ShowDoNothing()
		{
		}
		public Record Shower(Record record,SlotMachine slot)
		{
			return record;
		}
	}
}
