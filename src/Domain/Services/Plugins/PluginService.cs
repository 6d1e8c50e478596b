/*
 * Tracks plugins and disposes the ones attached to a building when that building goes away. It
 * hooks OnDisposed on each building announced by the messenger and on each castle part announced
 * through CastlePartAdded. When one is disposed, it looks up that building's plugin list, removes
 * and disposes each plugin, and returns the list to the pool.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins;
using Orx.Core.GameData.Enums;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Services.Plugins
{
	public class PluginService : BaseEntity, IPluginService,
		IMissionEventConsumer<CastlePartAddedEventArgs>
	{
		private readonly MissionMessenger _missionMessenger;
		public List<IBarracksTriggerPlugin> BarracksTriggerPlugins { get; }
		public IObserverCollection<IPlugin> Plugins { get; } = new ObserverCollection<IPlugin>();
		public Dictionary<Guid, List<IPlugin>> BuildingPlugins { get; } = new Dictionary<Guid, List<IPlugin>>();

		public PluginService(MissionMessenger missionMessenger)
		{
			_missionMessenger = missionMessenger;

			// The list comes from Unity's CollectionPool and is released again in Disposed.
			BarracksTriggerPlugins = CollectionPool<List<IBarracksTriggerPlugin>, IBarracksTriggerPlugin>.Get();
			
			missionMessenger.OnBuildingAdded += OnBuildingAdded;
			missionMessenger.Register<CastlePartAddedEventArgs>(MissionEvent.CastlePartAdded, this);
		}
		
		public void TryEvokeBarracksTriggerPluginAtLocation(Point location)
		{
			foreach (var plugin in BarracksTriggerPlugins)
			{
				// Only active plugins on the exact tile are triggered; all others are skipped.
				if (plugin.Location != location || !plugin.IsActive)
				{
					continue;
				}

				plugin.TryTrigger();
			}
		}

		public void Consume(CastlePartAddedEventArgs eventArgs)
		{
			eventArgs.CastlePart.OnDisposed += BuildingOnDisposed;
		}

		private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
		{
			eventArgs.Building.OnDisposed += BuildingOnDisposed;
		}
		
		private void BuildingOnDisposed(object sender, EventArgs e)
		{
			// A sender that is not a tile building, or that has no plugin entry, returns early and
			// stays subscribed.
			if (sender is not ITileBuilding building || !BuildingPlugins.TryGetValue(building.Id, out var pluginsToDispose))
			{
				return;
			}
			
			for (int i = pluginsToDispose.Count, n = 0; n < i; n++)
			{
				var plugin = pluginsToDispose[n];
				Plugins.Remove(plugin);
				plugin.Dispose();
			}

			CollectionPool<List<IPlugin>, IPlugin>.Release(pluginsToDispose);
			// The handler is detached only after that building's plugins were found and disposed.
			building.OnDisposed -= BuildingOnDisposed;
		}

		protected override void Disposed()
		{
			base.Disposed();
			
			CollectionPool<List<IBarracksTriggerPlugin>, IBarracksTriggerPlugin>.Release(BarracksTriggerPlugins);
			_missionMessenger.OnBuildingAdded -= OnBuildingAdded;
			_missionMessenger.Remove(MissionEvent.CastlePartAdded, this);
		}
	}
}
