/*
 * Plugin that holds the ids of stashed cards as a set, so duplicates collapse.
 */
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Plugins
{
    public interface ICardsStashPlugin : IPlugin
    {
        HashSet<Guid> StashedCards { get; }
    }
}
