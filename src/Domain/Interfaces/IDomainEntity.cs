/*
 * Marks a disposable entity that reports its EntityType category.
 */
using System;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IDomainEntity : IEntity, IDisposable
    {
        EntityType EntityType { get;  }
    }
}
