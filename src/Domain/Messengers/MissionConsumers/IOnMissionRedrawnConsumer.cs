/*
 * Mission consumer notified of a redraw, receiving the list of static card ids.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionRedrawnConsumer : IMissionConsumer
    {
        void OnMissionRedraw(List<Guid> staticCardIds);
    }
}
