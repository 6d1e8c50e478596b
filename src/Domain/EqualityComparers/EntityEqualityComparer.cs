/*
 * Compares entities by delegating to their own Equals and GetHashCode. The non-generic subclass
 * fixes the type to IEntity.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EqualityComparers
{
    public class EntityEqualityComparer<T> : IEqualityComparer<T>
        where T : IEntity
    {
        public bool Equals(T entity1, T entity2)
        {
            // A null first argument yields false, even when both arguments are null.
            if (entity1 == null)
            {
                return false;
            }
            return entity1.Equals(entity2);
        }

        public int GetHashCode(T entity)
        {
            return entity.GetHashCode();
        }
    }

    public class EntityEqualityComparer : EntityEqualityComparer<IEntity>
    {}
}
