/*
 * Data-free mission event; only the CardExhausted event code distinguishes it.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class CardExhaustedEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.CardExhausted;
    }
}
