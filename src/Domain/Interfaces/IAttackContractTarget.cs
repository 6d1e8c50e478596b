/*
 * Joins the attack target and contract target contracts, adding nothing.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IAttackContractTarget : IAttackTarget, IContractTarget
    {
    }
}
