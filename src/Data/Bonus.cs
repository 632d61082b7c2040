/*
 * Serializable pair of integer fields, value and angel, for one bonus.
 */
using System;
namespace Data
{
    [Serializable]
    public class Bonus
    {
        public int value;
        public int angel;
    }
}
