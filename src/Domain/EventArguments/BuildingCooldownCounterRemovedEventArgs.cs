/*
 * Event implementing IEventArgs<MissionEvent> directly, reporting that the building cooldown
 * counter with this Guid was removed.
 */
using System;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class BuildingCooldownCounterRemovedEventArgs : IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.BuildingCooldownCounterRemoved;

        public Guid Id { get; }

        public BuildingCooldownCounterRemovedEventArgs(Guid id)
        {
            Id = id;
        }
    }
}
