namespace Orx.Core.Domain.Interfaces
{
    /// <summary>
    /// A part of a castle, a wall or a tower: a target with health, perks and an element that
    /// the castle unites and that can be restored.
    /// </summary>
    public interface ICastlePart : IAttackTarget, IAliveEntity, IRestorable, IEntityWithPerks, IEntityWithElement
    {
    }
}
