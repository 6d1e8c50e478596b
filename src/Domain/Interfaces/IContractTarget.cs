/*
 * Describes a located target that takes a contract, exposes a priority, and turns its contract
 * priority on and off.
 */
using Orx.Core.Domain.Contracts;

namespace Orx.Core.Domain.Interfaces
{
    public interface IContractTarget : IEntityWithLocation, ITarget
    {
        int Priority { get; }
        void StartContract(IContract contract);
        void ActivateContractPriority();
        void DeactivateContractPriority();
        IContract GetContract();
    }
}
