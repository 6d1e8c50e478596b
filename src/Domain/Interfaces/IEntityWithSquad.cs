/*
 * Exposes the squad an entity belongs to.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithSquad
    {
        ISquad Squad { get; }
    }
}
