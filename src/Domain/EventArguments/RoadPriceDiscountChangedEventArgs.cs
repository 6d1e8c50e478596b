/*
 * Payload-free notice tagged RoadPriceDiscountChanged; it names no new discount value.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class RoadPriceDiscountChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.RoadPriceDiscountChanged;
    }
}
