/*
 * Mission event carrying the newly added CirclePlatform, so listeners receive the platform object
 * itself rather than an identifier.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class CirclePlatformAddedEventArgs : IMissionEventArgs
    {   
        public MissionEvent EventCode => MissionEvent.CirclePlatformAdded;
        
        public CirclePlatform CirclePlatform { get; }

        public CirclePlatformAddedEventArgs(CirclePlatform circlePlatform)
        {
            CirclePlatform = circlePlatform;
        }
    }
}
