/*
 * Describes a new cooldown counter under the fixed BuildingCooldownCounterCreated code. It holds a
 * building Guid, a map location, a cooldown length in seconds and an icon string.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain.EventArguments {
    public class BuildingCooldownCounterCreatedEventArgs : IEventArgs<MissionEvent> {
        public MissionEvent EventCode => MissionEvent.BuildingCooldownCounterCreated;
        public Guid Id { get; }
        public Point Location { get; }
        /// <summary>
        /// Stored as given, with no range check, so zero or negative values pass through unchanged.
        /// </summary>
        public float CooldownSeconds { get; }
        public string Icon { get; }

        public BuildingCooldownCounterCreatedEventArgs(Guid id, Point location, float cooldownSeconds, string icon) {
            Id = id;
            Location = location;
            CooldownSeconds = cooldownSeconds;
            Icon = icon;
        }
    }
}
