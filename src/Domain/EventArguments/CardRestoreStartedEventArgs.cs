/*
 * Immutable EventArgs subclass. It carries a building's Guid and location together with the card
 * return cooldown, all assigned once in the constructor.
 */
using Orx.Core.Common;
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class CardRestoreStartedEventArgs: EventArgs {
        public Guid BuildingId { get; }
        public Point BuildingLocation { get; }
        public float CardReturnCooldown { get; }

        public CardRestoreStartedEventArgs(Guid buildingId, Point buildingLocation, float cardReturnCooldown) {
            BuildingId = buildingId;
            BuildingLocation = buildingLocation;
            CardReturnCooldown = cardReturnCooldown;
        }
    }
}
