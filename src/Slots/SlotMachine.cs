/*
 * Produces one slot spin result by passing a Data.Record through three pipelines of pluggable
 * steps: generators, analysers, then showers. Each step starts as a GenDoNothing, AnalyseDoNothing
 * or ShowDoNothing instance and is replaced through its setter, as SlotMachineFactory does for
 * each slot type. Every step receives the record and the machine, so it can read the Data.Section
 * through GetSection, and it returns the record that the next step works on. mRecord persists
 * across calls to GetResult, so each spin starts from the record the previous one left.
 */
using System.Collections.Generic;


namespace Slots
{
    public class SlotMachine
    {
        private Data.Section mSection;
        //随机
        private IGenerator mFreespinner = new GenDoNothing();
        private IGenerator mGenerator = new GenDoNothing();
        private IGenerator mModifier = new GenDoNothing();
        private IGenerator mChooser = new GenDoNothing();
        private IGenerator mInheritor = new GenDoNothing();
        private IGenerator mRealizer = new GenDoNothing();
        private IGenerator mInvalid = new GenDoNothing();
        //分析
        private IAnalizer mAnalizer = new AnalyseDoNothing();
        private IAnalizer mCombo = new AnalyseDoNothing();
        private IAnalizer mFreeLockWild = new AnalyseDoNothing();
        private IAnalizer mScatter = new AnalyseDoNothing();
        private IAnalizer mBonusWheel = new AnalyseDoNothing();
        //演示
        private IShower mShower = new ShowDoNothing();
        private IShower mFreespin = new ShowDoNothing();
        private IShower mRespin = new ShowDoNothing();
        private IShower mUntilRespin = new ShowDoNothing();
        private IShower mLockShower = new ShowDoNothing();

        /// <summary>
        /// Replaced by each step's return value; GetResult hands this same reference to the caller.
        /// </summary>
        private Data.Record mRecord = new Data.Record();

        public SlotMachine(Data.Section section)
        {
            mSection = section;
        }

        public void SetFreespinner(IGenerator generator)
        {
            mFreespinner = generator;
        }

        public void SetGenerator(IGenerator generator)
        {
            mGenerator = generator;
        }

        public void SetModifier(IGenerator modifier)
        {
            mModifier = modifier;
        }

        public void SetChooser(IGenerator chooser)
        {
            mChooser = chooser;
        }

        public void SetInheritor(IGenerator inheritor)
        {
            mInheritor = inheritor;
        }

        public void SetRealizer(IGenerator realizer)
        {
            mRealizer = realizer;
        }

        public void SetInvalid(IGenerator generator)
        {
            mInvalid = generator;
        }

        public void SetAnalyse(IAnalizer analyse)
        {
            mAnalizer = analyse;
        }

        public void SetCombo(IAnalizer analyse)
        {
            mCombo = analyse;
        }

        public void SetScatter(IAnalizer analyse)
        {
            mScatter = analyse;
        }

        public void SetFreeLockWild(IAnalizer analyse)
        {
            mFreeLockWild = analyse;
        }

        public void SetBonusWheel(IAnalizer analyse)
        {
            mBonusWheel = analyse;
        }

        public void SetShower(IShower shower)
        {
            mShower = shower;
        }

        public void SetFreespin(IShower shower)
        {
            mFreespin = shower;
        }

        public void SetRespin(IShower shower)
        {
            mRespin = shower;
        }

        public void SetUntilRespin(IShower shower)
        {
            mUntilRespin = shower;
        }

        public void SetLockShower(IShower shower)
        {
            mLockShower = shower;
        }

        /// <summary>
        /// Runs the seven generator steps in a fixed order and repeats the whole chain while
        /// isInvalid is set after it. The flag is cleared before each pass, so a pass must set it
        /// again to force another. The chain is written twice, so any change to the step order has
        /// to be made in both places.
        /// </summary>
        void GenerateSpinResult(List<int> result = null)
        {
            mRecord.generateRecord.isInvalid = false;
            mRecord = mFreespinner.Generate(mRecord, this);
            mRecord = mChooser.Generate(mRecord, this);
            mRecord = mGenerator.Generate(mRecord, this);
            mRecord = mInheritor.Generate(mRecord, this);
            mRecord = mModifier.Generate(mRecord, this);
            mRecord = mRealizer.Generate(mRecord, this);
            mRecord = mInvalid.Generate(mRecord, this);
            while (mRecord.generateRecord.isInvalid)
            {
                mRecord.generateRecord.isInvalid = false;
                mRecord = mFreespinner.Generate(mRecord, this);
                mRecord = mChooser.Generate(mRecord, this);
                mRecord = mGenerator.Generate(mRecord, this);
                mRecord = mInheritor.Generate(mRecord, this);
                mRecord = mModifier.Generate(mRecord, this);
                mRecord = mRealizer.Generate(mRecord, this);
                mRecord = mInvalid.Generate(mRecord, this);
            }
            // A supplied list overrides both randomList and originList after generation, and both
            // fields then refer to the same list.
            if (result != null)
            {
                mRecord.generateRecord.randomList = result;
                mRecord.generateRecord.originList = result;
            }
        }

        void AnalyseSpinResult()
        {
            // Runs in the order mAnalizer, mCombo, mScatter, mFreeLockWild, mBonusWheel, each step
            // getting the record the previous one returned.
            mRecord = mAnalizer.Analyse(mRecord, this);
            mRecord = mCombo.Analyse(mRecord, this);
            mRecord = mScatter.Analyse(mRecord, this);
            mRecord = mFreeLockWild.Analyse(mRecord, this);
            mRecord = mBonusWheel.Analyse(mRecord, this);
        }

        void ShowerSpinResult()
        {
            // Runs in the order mShower, mFreespin, mRespin, mUntilRespin, mLockShower, on the
            // record the analysers returned.
            mRecord = mShower.Shower(mRecord, this);
            mRecord = mFreespin.Shower(mRecord, this);
            mRecord = mRespin.Shower(mRecord, this);
            mRecord = mUntilRespin.Shower(mRecord, this);
            mRecord = mLockShower.Shower(mRecord, this);
        }

        /// <summary>
        /// Runs generation, analysis and the showers in that order on the shared record and returns
        /// it. If result is given, it replaces the generated lists before analysis.
        /// </summary>
        public Data.Record GetResult(List<int> result = null)
        {
            GenerateSpinResult(result);
            AnalyseSpinResult();
            ShowerSpinResult();
            return mRecord;
        }

        public Data.Section GetSection()
        {
            return mSection;
        }
    }
}
