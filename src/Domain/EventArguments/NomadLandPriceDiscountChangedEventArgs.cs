/*
 * Data-free mission event; listeners must re-read the nomad land discount themselves.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class NomadLandPriceDiscountChangedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.NomadLandPriceDiscountChanged;
    }
}
