/*
 * Exposes damage values and a strike against a locked target at a given distance.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IDamager
    {
        int DamageValue { get; }
        int DamageBonusPerTile { get; }
        void Strike(IAttackTarget lockedTarget, float damageDistance);
    }
}
