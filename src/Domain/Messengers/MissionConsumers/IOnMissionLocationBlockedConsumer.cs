/*
 * Mission consumer given the map point that became blocked.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionLocationBlockedConsumer : IMissionConsumer
    {
        void OnLocationBlocked(Point location);
    }
}
