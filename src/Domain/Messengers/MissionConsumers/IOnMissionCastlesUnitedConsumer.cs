/*
 * Mission consumer given the resulting castle and the ids of the castles involved.
 */
using System;

namespace Orx.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCastlesUnitedConsumer : IMissionConsumer
    {
        void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds);
    }
}
