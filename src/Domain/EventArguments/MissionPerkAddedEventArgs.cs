/*
 * Mission event reporting a perk added to the mission; EventCode is fixed to
 * MissionEvent.MissionPerkAdded and Perk is set once.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class MissionPerkAddedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.MissionPerkAdded;

        public Perk Perk { get; }

        public MissionPerkAddedEventArgs(Perk perk)
        {
            Perk = perk;
        }
    }
}
