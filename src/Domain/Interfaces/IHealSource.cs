namespace Orx.Core.Domain.Interfaces
{
    /// <summary>
    /// An entity that heals, on one side of the battle.
    /// </summary>
    public interface IHealSource : IEntity, IEntityWithSide
    {
    }
}
