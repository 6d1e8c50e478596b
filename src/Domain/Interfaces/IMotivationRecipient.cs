/*
 * An entity with a location and buffs that can receive motivation.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IMotivationRecipient : IEntity, IEntityWithLocation, IEntityWithBuffs
    {
    }
}
