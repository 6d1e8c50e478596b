/*
 * Notifies an entity with perks when a buff is added or removed.
 */
using Orx.Core.Domain.Buffs;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityToBuff : IEntityWithPerks
    {
        void BuffAdded(IBuff buff);
        void BuffRemoved(IBuff buff);
    }
}
