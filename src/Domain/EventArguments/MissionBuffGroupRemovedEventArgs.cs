/*
 * Identifies a removed buff group by its string code rather than by buff data, under the
 * MissionBuffGroupRemoved event code.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class MissionBuffGroupRemovedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.MissionBuffGroupRemoved;
        
        public string BuffGroupCode { get; }

        public MissionBuffGroupRemovedEventArgs(string buffGroupCode)
        {
            BuffGroupCode = buffGroupCode;
        }
    }
}
