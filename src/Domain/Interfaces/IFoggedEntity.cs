/*
 * Reports whether a located entity is fogged and passes the new flag to handlers when it changes.
 */
using System;

namespace Orx.Core.Domain.Interfaces
{
    public interface IFoggedEntity : IEntity, IEntityWithLocation
    {
        bool IsFogged { get; }
        event Action<bool> OnIsFoggedChanged;
    }
}
