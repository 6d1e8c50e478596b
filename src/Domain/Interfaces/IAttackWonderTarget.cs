/*
 * Declares a wonder target that can be attacked and exposes its attack wonder.
 */
using Orx.Core.Domain.Wonders;

namespace Orx.Core.Domain.Interfaces
{
    public interface IAttackWonderTarget:IAttackContractTarget, IWonderTarget, ITarget
    {
        IAttackWonder AttackWonder { get; }
    }
}
