/*
 * Reports whether a daze effect is currently active on an entity.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IDazedEntity
    {
        bool DazeIsActive { get; }
    }
}
