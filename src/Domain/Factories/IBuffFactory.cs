/*
 * Declares a factory that creates a live buff for an entity from buff data.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Factories
{
    public interface IBuffFactory
    {
        Buffs.IBuff Create(IEntityToBuff entity, Buffs.IBuffData buffData);
    }
}
