/*
 * Wraps one IBuffData under the MissionBuffAdded code. It mirrors MissionBuffRemovedEventArgs,
 * which carries the same type under the removal code.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class MissionBuffAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.MissionBuffAdded;

        public IBuffData BuffData { get; }

        public MissionBuffAddedEventArgs(IBuffData buffData)
        {
            BuffData = buffData;
        }
    }
}
