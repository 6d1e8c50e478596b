/*
 * Mission consumer told which camp was stacked, identified by the camp's id.
 */
using System;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCampStackedConsumer : IMissionConsumer
    {
        void OnCampStacked(Guid campId);
    }
}
