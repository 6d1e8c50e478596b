/*
 * Plain, immutable record of damage: the IAttackTarget, the Element involved and the integer
 * damage amount. It has no event code or base class.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class EntityDamagedEventArgs
    {
        public IAttackTarget AttackTarget { get; }
        public Element Element { get; }
        public int Damage { get; }

        public EntityDamagedEventArgs(IAttackTarget attackTarget, Element element, int damage)
        {
            AttackTarget = attackTarget;
            Element = element;
            Damage = damage;
        }
    }
}
