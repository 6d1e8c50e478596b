/*
 * Lists wonders with a count, and tries to create one from a code, handing it back through an out
 * value.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Wonders;

namespace Orx.Core.Domain.Services
{
    public interface IWonderService
    {
        List<IWonder> Wonders { get; }
        int WondersCount { get; }
        bool TryCreateWonder(string wonderCode, out IWonder wonder);
    }
}
