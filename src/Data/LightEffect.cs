/*
 * Serializable holder of eight string fields whose names match those of BonusEffect one for one.
 */
using System;

namespace Data {
    [Serializable]
    public class LightEffect{
        public string normal;
        public string little;
        public string big;
        public string special;
        public string lockWheel;
        public string special_trigger;
        public string roll;
        public string arrow;
    }
}
