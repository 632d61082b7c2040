/*
 * Defines a serializable VIP level entry and a wrapper that holds all levels, so the whole table
 * can be read as one object instead of a bare array.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace Data {
    [Serializable]
    public class VipItem {
        public int level;
        public string name;
        public int vipPoint;
        public string icon;
        public float dailyBonus;
        public float hourlyBonus;
        public float coinBonus;
        public float vipPointBonus;

        public string shadow;
    }
    [Serializable]
    public class AllVipItem {
        public List<VipItem> allVipItem = new List<VipItem>();
    }
}
