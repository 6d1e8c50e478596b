/*
 * Reports a perk swap under the MissionPerkReplaced code.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class MissionPerkReplacedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.MissionPerkReplaced;
        
        public Perk CurrentPerk { get; }
        public Perk NextPerk { get; }

        /// <summary>
        /// Order is current first and next second; reversing the arguments would report the swap
        /// backwards.
        /// </summary>
        public MissionPerkReplacedEventArgs(Perk currentPerk, Perk nextPerk)
        {
            CurrentPerk = currentPerk;
            NextPerk = nextPerk;
        }
    }
}
