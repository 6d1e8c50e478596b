/*
 * Minimal context for waiting to resurrect, holding only the entity and its state block.
 */
using Orx.Core.Domain.Blocks;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IBaseWaitingToResurrectStateContext<out TEntity> where TEntity : IAliveEntity
    {
        TEntity Entity { get; }
        IStateBlock StateBlock { get; }
    }
}
