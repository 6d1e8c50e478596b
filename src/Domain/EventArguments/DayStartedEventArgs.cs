/*
 * Payload-free marker for the DayStarted code.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class DayStartedEventArgs : IMissionEventArgs
    {
        /// <summary>
        /// Each read of Empty builds a new instance rather than returning a shared one.
        /// </summary>
        public static DayStartedEventArgs Empty => new DayStartedEventArgs();
        public MissionEvent EventCode => MissionEvent.DayStarted;
    }
}
