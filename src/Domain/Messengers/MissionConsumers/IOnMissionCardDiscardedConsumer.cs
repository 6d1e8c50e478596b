/*
 * Mission consumer told that a mission card was discarded, receiving the card's id.
 */
using System;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCardDiscardedConsumer : IMissionConsumer
    {
        void OnMissionCardDiscarded(Guid missionCardId);
    }
}
