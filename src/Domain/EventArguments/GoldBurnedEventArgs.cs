/*
 * Mission event reporting how much gold was burned, as an integer amount.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class GoldBurnedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.GoldBurned;
        public int BurnedGold { get; }

        public GoldBurnedEventArgs(int burnedGold)
        {
            BurnedGold = burnedGold;
        }
    }
}
