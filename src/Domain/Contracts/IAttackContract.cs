/*
 * Declares an attack contract with adaptation element codes and an enemy element, plus a covariant
 * generic form that also yields the contract's targets.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Contracts
{
    public interface IAttackContract : IContract
    {
        HashSet<ElementCode> AdaptationElementCodes { get; }
        ElementCode GetEnemyElementCode();
    }

    public interface IAttackContract<out TContractTarget> : IAttackContract
    {
        IEnumerable<TContractTarget> GetContractTargets();
    }
}
