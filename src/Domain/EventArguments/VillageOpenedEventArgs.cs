/*
 * Carries a Village under the VillageOpened code. The reference is set in the constructor and
 * cannot be reassigned.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class VillageOpenedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.VillageOpened;
        public Village Village { get; }

        public VillageOpenedEventArgs(Village village)
        {
            Village = village;
        }
    }
}
