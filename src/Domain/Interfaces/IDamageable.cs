/*
 * Lets an entity take a hit described by an IDamageInfo.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IDamageable
    {
        void Damage(IDamageInfo damageInfo);
    }
}
