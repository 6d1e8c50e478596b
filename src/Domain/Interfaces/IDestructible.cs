/*
 * Lets subscribers learn through OnDestroyed when an entity is destroyed.
 */
using System;

namespace Orx.Core.Domain.Interfaces
{
    public interface IDestructible : IEntity
    {
        event EventHandler OnDestroyed;
    }
}
