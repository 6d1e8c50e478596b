/*
 * Declares a contract whose target is a single collectable wonder.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Contracts
{
    public interface ICollectableContract : IContract
    {
        ICollectableWonderTarget GetCollectableContractTarget();
    }
}
