/*
 * Registers a building castle with the voidwalker observer as a provider that converts a
 * configured percentage of its attribute. The plugin stays registered while the building stands.
 * Destruction removes it, restoration registers it again, and perk changes request an observer
 * cache reset. Disposal unhooks the events and removes the registration.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class BuildingCastleVoidwalkerPlugin : BaseEntity, IPlugin, IDisposable, IVoidwalkerProvider
	{
		private readonly VoidwalkerObserver _voidwalkerObserver;
		private readonly BuildingCastle _building;
		public IEntityToCombine EntityToCombine => _building;
		public float Percentage { get; }
		public BuildingCastleVoidwalkerPlugin(PluginModel pluginModel,
			ITileBuilding entity,
			VoidwalkerObserver voidwalkerObserver)
		{
			_voidwalkerObserver = voidwalkerObserver;
			// The cast throws InvalidCastException for any building that is not a BuildingCastle.
			_building = (BuildingCastle)entity;
			_building.OnRestored += OnBuildingRestored;
			_building.OnDestroyed += OnBuildingDestroyed;
			_building.OnPerksChanged += OnBuildingPerksChanged;
			// The setting is a whole percent, so "40" gives 0.4.
			Percentage = int.Parse(pluginModel.Settings["PercentOfConvertedAttribute"]) / 100f;
			_voidwalkerObserver.Register(this);
		}
		private void OnBuildingRestored(object sender, EventArgs e)
		{
			_voidwalkerObserver.Register(this);
		}
		private void OnBuildingDestroyed(object sender, EventArgs e)
		{
			_voidwalkerObserver.Remove(this);
		}
		private void OnBuildingPerksChanged(object sender, EventArgs e)
		{
			_voidwalkerObserver.RequestCacheReset();
		}
		protected override void Disposed()
		{
			base.Disposed();
			_building.OnRestored -= OnBuildingRestored;
			_building.OnDestroyed -= OnBuildingDestroyed;
			_building.OnPerksChanged -= OnBuildingPerksChanged;
			_voidwalkerObserver.Remove(this);
		}
	}
}
