using System;

namespace Data {
    [Serializable]
    public class Main {
        public string panel;
        public string panelChild;
        public string scene;
        public int hourBonus;
        /// <summary>
        /// The bet multiplier, stored as an int.
        /// </summary>
        public int betRatio;//下注倍率
    }

    [Serializable]
    public class MarginEffect {
        public string stand;
        public string roll;
        public string little;
        public string big;
        public string special;
    }
}
