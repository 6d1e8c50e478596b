/*
 * Wraps an IBuffData under the MissionBuffRemoved code. It has the same shape as
 * MissionBuffAddedEventArgs, with only the event code differing.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class MissionBuffRemovedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.MissionBuffRemoved;
        
        public IBuffData BuffData { get; }

        public MissionBuffRemovedEventArgs(IBuffData buffData)
        {
            BuffData = buffData;
        }
    }
}
