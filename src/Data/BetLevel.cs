/*
 * Serializable record pairing a tourId string with a list of longs.
 */
using System;
using System.Collections.Generic;

namespace Data
{
    [Serializable]
    public class BetLevel
    {
        public string tourId;
        public List<long> bettween = new List<long>();
    }
}
