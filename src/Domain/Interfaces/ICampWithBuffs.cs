/*
 * A camp contract that adds nothing to an entity with buffs.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface ICampWithBuffs : IEntityWithBuffs
    {
    }
}
