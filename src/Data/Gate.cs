/*
 * Serializable gate list: AllGate wraps a list of Gate entries, each with an index, name, unlock
 * level and type, sort order and a GateRes naming a section and an asset bundle.
 */
using System;
using System.Collections.Generic;

namespace Data {
    [Serializable]
    public class Gate{
        public int idx;
        public string name;
        public int unLockLevel;
        public GateRes res;
        public UnLockType unLockType;
        public int sortOrder;        
    }

    [Serializable]
    public class AllGate {
        public List<Gate> allGate = new List<Gate>();
    }

    [Serializable]
    public class GateRes {
        public string section;
        public string assetBundle;
    }
}
