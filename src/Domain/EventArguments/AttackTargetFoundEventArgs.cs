/*
 * Carries the attack target that was found, as an IAttackTarget fixed at construction.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    public class AttackTargetFoundEventArgs
    {
        public IAttackTarget Target { get; }

        public AttackTargetFoundEventArgs(IAttackTarget attackTarget)
        {
            Target = attackTarget;
        }
    }
}
