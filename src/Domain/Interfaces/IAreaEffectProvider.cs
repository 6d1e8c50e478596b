/*
 * Declares an entity that provides an area effect over a set of locations, with activation and
 * deactivation events and an event that carries location changes.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Interfaces
{
    public interface IAreaEffectProvider : IEntity
    {
        AreaEffect AreaEffect { get; }

        HashSet<Point> AreaEffectLocations { get; }
        bool HasActiveAreaEffect { get; }

        event EventHandler OnAreaEffectActivated;
        event EventHandler OnAreaEffectDeactivated;
        event EventHandler<LocationsChangedEventArgs> OnAreaEffectLocationsChanged;
    }
}
