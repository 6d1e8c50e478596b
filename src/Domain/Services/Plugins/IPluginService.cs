/*
 * Holds plugins in an observer collection and groups them by building Guid. Barracks trigger
 * plugins are kept in a separate list, and a call tries to evoke them at a grid point. The service
 * is disposable.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services.Plugins
{
    /// <summary>
    /// Building's plugin service interface
    /// </summary>
    public interface IPluginService : IDisposable
    {
        IObserverCollection<IPlugin> Plugins { get; }

        Dictionary<Guid, List<IPlugin>> BuildingPlugins { get; }

        List<IBarracksTriggerPlugin> BarracksTriggerPlugins { get; }

        void TryEvokeBarracksTriggerPluginAtLocation(Point location);
    }
}
