/*
 * Gives every entity a Guid identity and equality against other entities.
 */
using System;
using Orx.Core.Common;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntity : IEquatable<IEntity>
    {
        Guid Id { get; }
    }
}
