/*
 * Payload-free marker for the NightStarted code.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class NightStartedEventArgs : IMissionEventArgs
    {
        /// <summary>
        /// Empty is computed on each read, so every access yields a distinct instance.
        /// </summary>
        public static NightStartedEventArgs Empty => new NightStartedEventArgs();
        public MissionEvent EventCode => MissionEvent.NightStarted;
    }
}
