/*
 * Exposes the contracts through a getter-only List, so callers can change its contents but cannot
 * replace the list.
 */
using Orx.Core.Domain.Contracts;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public interface IContractService
    {
        List<IContract> Contracts { get; }
    }
}
