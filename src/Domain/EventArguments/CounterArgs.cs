/*
 * Reports a counter's current value together with its maximum; both are stored without any range
 * check.
 */
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class CounterArgs : EventArgs
    {
        public int CurrentValue { get; }

        public int MaxValue { get; }

        public CounterArgs(int currentValue, int maxValue)
        {
            CurrentValue = currentValue;
            MaxValue = maxValue;
        }
    }
}
