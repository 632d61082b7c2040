/*
 * Builds a SlotMachine for a Data.Section by choosing its steps from section.slotType. Each case
 * of Create sets a fixed group of generator, analyser and shower steps. Any step a case does not
 * set keeps the machine's initial instance. A type matching no case yields a machine whose steps
 * are all left at their initial instances. SlotType holds the recognised type strings, which the
 * switch matches exactly and with case.
 */
using System.Collections.Generic;


namespace Slots
{
    public class SlotMachineFactory
    {
        /// <summary>
        /// Adding a type needs both a constant here and a case in Create, since only these strings
        /// select a configuration.
        /// </summary>
        public class SlotType
        {
            public const string BonusToWild = "bonusToWild";
            public const string BonusToWildLine = "bonusToWildLine";
            public const string NormalFree = "normalFree";
            public const string NormalLock = "normalLock";
            public const string NormalWild = "normalWild";
            public const string NormalMove = "normalMove";
            public const string NormalMultiMove = "normalMultiMove";
            public const string FreeLockWildNoMid = "freeLockWildNoMid";
            public const string FreeLockWild = "freeLockWild";
            public const string FreeLockWildScatter = "freeLockWildScatter";
            public const string NormalRespin = "normalRespin";
            public const string FreeLockMid = "freeLockMid";
            public const string NormalFreeScatter = "normalFreeScatter";
        }

        static Dictionary<string, int> lk;

        public SlotMachineFactory()
        {

        }

        /// <summary>
        /// Every case sets GenDefaultChooser, GenDefaultGenerator, GenInvalidGenerator,
        /// AnalyseDefault, AnalyseCombo and ShowDefault, plus a realizer. Cases differ in the
        /// realizer and in which inheritor, modifier, freespinner, scatter, lock-wild, bonus-wheel,
        /// freespin and lock steps they add.
        /// </summary>
        public static SlotMachine Create(Data.Section section)
        {
            SlotMachine machine = new SlotMachine(section);
            switch (section.slotType)
            {
                // Uses GenScatterRealizer and, like BonusToWildLine, sets no inheritor or
                // modifier; it analyses scatters but adds no freespin or lock steps.
                case SlotType.BonusToWild:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetRealizer(new GenScatterRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetShower(new ShowDefault());
                    break;
                // Differs from BonusToWild only in its realizer, GenDefaultRealizer instead of
                // GenScatterRealizer.
                case SlotType.BonusToWildLine:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetShower(new ShowDefault());
                    break;
                // The only type that sets the bonus-wheel analyser; it also adds the inheritor,
                // modifier and scatter analysis, without freespin or lock showers.
                case SlotType.NormalWild:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetModifier(new GenDefaultModifier());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetBonusWheel(new AnalyseBonus());
                    machine.SetShower(new ShowDefault());
                    break;
                // Same steps as NormalWild without the bonus wheel, and with GenMoveRealizer as
                // the realizer.
                case SlotType.NormalMove:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetModifier(new GenDefaultModifier());
                    machine.SetRealizer(new GenMoveRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetShower(new ShowDefault());
                    break;
                // Like NormalMove but with GenMultiMoveRealizer and no modifier step.
                case SlotType.NormalMultiMove:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetRealizer(new GenMultiMoveRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetShower(new ShowDefault());
                    break;
                // Uses AnalyseFreeLockWildNoMiddle as the lock-wild analyser and ShowSideLock as
                // the lock shower, plus the freespin shower; there is no scatter analysis and no
                // freespinner.
                case SlotType.FreeLockWildNoMid:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetModifier(new GenDefaultModifier());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetFreeLockWild(new AnalyseFreeLockWildNoMiddle());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    machine.SetLockShower(new ShowSideLock());
                    break;
                // One of the two types, with NormalFree, that set GenDefaultFreespin, which runs
                // first in each generation pass. Otherwise it matches FreeLockWildNoMid but uses
                // AnalyseFreeLockWild and ShowLock.
                case SlotType.FreeLockWild:
                    machine.SetFreespinner(new GenDefaultFreespin());
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetModifier(new GenDefaultModifier());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetFreeLockWild(new AnalyseFreeLockWild());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    machine.SetLockShower(new ShowLock());
                    break;
                // Same as FreeLockWild without the freespinner; it adds scatter analysis and uses
                // AnalyseFreeLockMidWild as the lock-wild analyser.
                case SlotType.FreeLockWildScatter:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetModifier(new GenDefaultModifier());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetFreeLockWild(new AnalyseFreeLockMidWild());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    machine.SetLockShower(new ShowLock());
                    break;
                // Adds the inheritor, the freespinner and the freespin shower to the common steps,
                // with no modifier, scatter or lock steps.
                case SlotType.NormalFree:
                    machine.SetFreespinner(new GenDefaultFreespin());
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    break;
                // Like NormalFree but without the freespinner, and with scatter analysis added.
                case SlotType.NormalFreeScatter:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    break;
                // Puts AnalyseRespinLock in the lock-wild analyser slot and pairs it with ShowLock
                // and the freespin shower; it has no modifier or scatter step.
                case SlotType.NormalRespin:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetFreeLockWild(new AnalyseRespinLock());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    machine.SetLockShower(new ShowLock());
                    break;
                // The only type with ShowMultiLock; it has scatter analysis but no freespin shower
                // and no lock-wild analyser.
                case SlotType.NormalLock:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetScatter(new AnalyseScatter());
                    machine.SetShower(new ShowDefault());
                    machine.SetLockShower(new ShowMultiLock());
                    break;
                // Pairs ShowFreeLock with the freespin shower and a modifier, but replaces only
                // the AnalyseDefault and AnalyseCombo analysers, with no lock-wild or scatter
                // analyser.
                case SlotType.FreeLockMid:
                    machine.SetChooser(new GenDefaultChooser());
                    machine.SetGenerator(new GenDefaultGenerator());
                    machine.SetInheritor(new GenDefaultInheritor());
                    machine.SetModifier(new GenDefaultModifier());
                    machine.SetRealizer(new GenDefaultRealizer());
                    machine.SetInvalid(new GenInvalidGenerator());
                    machine.SetAnalyse(new AnalyseDefault());
                    machine.SetCombo(new AnalyseCombo());
                    machine.SetShower(new ShowDefault());
                    machine.SetFreespin(new ShowFreespin());
                    machine.SetLockShower(new ShowFreeLock());
                    break;
                // A null slotType also lands here, and the machine is still returned and runs with
                // its initial steps.
                default:
                    break;
            }

            return machine;
        }

    }

}
