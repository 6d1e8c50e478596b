/*
 * Carries a fatigue value before and after a change, under the FatigueChanged code.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class FatigueChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.FatigueChanged;

        public int NewValue { get; }
        public int OldValue { get; }

        /// <summary>
        /// The new value comes first. For example, a rise from 3 to 5 is built as (5, 3).
        /// </summary>
        public FatigueChangedEventArgs(int newValue, int oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }
    }
}
