/*
 * Reports whether an entity belongs to the player's side.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithSide
    {
        bool IsOnPlayerSide { get; }
    }
}
