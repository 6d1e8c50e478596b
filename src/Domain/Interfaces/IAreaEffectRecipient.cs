/*
 * Declares an entity told when area effects are added or removed, which raises an event when its
 * own locations change.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain.Interfaces
{
    public interface IAreaEffectRecipient : IEntity, IEffectRecipient
    {
        void AreaEffectAdded(AreaEffect areaEffect);
        void AreaEffectRemoved(AreaEffect areaEffect);

        event EventHandler<LocationsChangedEventArgs> OnLocationsChanged;
    }
}
