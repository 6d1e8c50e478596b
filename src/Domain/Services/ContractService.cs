/*
 * Holds a shared, mutable list of contracts that callers add to and read directly.
 */
using Orx.Core.Domain.Contracts;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class ContractService : IContractService
    {
        public List<IContract> Contracts { get; } = new List<IContract>();
    }
}
