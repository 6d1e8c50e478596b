/*
 * Payload-free notice tagged SpellPriceDiscountChanged, carrying no discount amount itself.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class SpellPriceDiscountChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.SpellPriceDiscountChanged;
    }
}
