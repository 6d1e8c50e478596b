/*
 * Lets a located entity check and perform a trade of a mission card, and reports an exhaust-skip
 * flag.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityCanTradeCard : IEntityWithLocation
    {
        bool IsSkipExhaust { get; }

        bool CanTradeCard(MissionCard missionCard);

        void TradeCard(MissionCard missionCard);
    }
}
