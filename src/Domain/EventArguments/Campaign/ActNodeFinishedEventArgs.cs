/*
 * Mission event with no payload; its EventCode is always MissionEvent.ActNodeFinished, which is
 * all a receiver can read.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments.Campaign
{
    public class ActNodeFinishedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.ActNodeFinished;

        public ActNodeFinishedEventArgs()
        {
        }

    }
}
