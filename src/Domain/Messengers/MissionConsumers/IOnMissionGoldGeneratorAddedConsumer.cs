/*
 * Mission consumer given a new gold generator, its location and an array of alternative locations.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionGoldGeneratorAddedConsumer : IMissionConsumer
    {
        void OnGoldGeneratorAdded(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations);
    }
}
