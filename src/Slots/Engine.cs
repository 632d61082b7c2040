/*
 * Declares three contracts with one shape: each takes a Record and a SlotMachine and returns a
 * Record.
 */
using UnityEngine;
using Data;

namespace Slots{
	public interface IShower{
		Record Shower (Record record, SlotMachine slot);
	}

	public interface IGenerator{
		Record Generate (Record record, SlotMachine slot);
	}

	public interface IAnalizer{
		Record Analyse (Record record, SlotMachine slot);
	}
}
