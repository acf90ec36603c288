/*
 * One run of same-named consecutive acts: first time, last time and count.
 */
using System;

namespace SymeTix.Core.Utils
{
    public class DublicatingOperation
    {
        public TimeSpan RangeStartTime;
        public TimeSpan RangeEndTime;
        public string Operation;
        public int DublicateCount;
    }
}
