/*
 * Carries a single Perk under the MissionPerkRemoved code. The perk is assigned in the constructor
 * and is read-only afterward.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class MissionPerkRemovedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.MissionPerkRemoved;
        
        public Perk Perk { get; }

        public MissionPerkRemovedEventArgs(Perk perk)
        {
            Perk = perk;
        }
    }
}
