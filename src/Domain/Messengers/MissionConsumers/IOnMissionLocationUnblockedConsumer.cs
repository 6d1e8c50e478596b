/*
 * Mission consumer given the map point that became unblocked.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionLocationUnblockedConsumer : IMissionConsumer
    {
        void OnLocationUnblocked(Point location);
    }
}
