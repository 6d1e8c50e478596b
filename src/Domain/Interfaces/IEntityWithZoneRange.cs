/*
 * Exposes a located entity's integer zone range and an event raised when it changes.
 */
using System;
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithZoneRange : IEntityWithLocation
    {
        int ZoneRange { get; }
        event EventHandler OnZoneRangeChanged;
    }
}
