/*
 * Payload-free notice tagged TilePriceDiscountChanged, with no discount value attached.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class TilePriceDiscountChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.TilePriceDiscountChanged;
    }
}
