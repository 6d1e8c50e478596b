/*
 * Data an alive entity's states read: the covariant entity, its state block and its attribute
 * block.
 */
using Orx.Core.Domain.Blocks;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IBaseAliveStateContext<out T> where T : IAliveEntity
    {
        T Entity { get; }
        IStateBlock StateBlock { get; }
        AttributeBlock AttributeBlock { get; }
    }
}
