/*
 * Adds a configured amount of holiday power to the nomad land at the building's location while the
 * building stands. When no land exists yet, the plugin is handed to the service as an orphan and
 * becomes active once SetNomadLand supplies a land. Destruction removes the power, restoration
 * adds it back, and disposal removes it.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class HolidayEmpowerPlugin : BaseEntity, IPlugin, IDisposable
	{
		private readonly ITileBuilding _building;
		private readonly int _holidayEmpower;
		private NomadLand _nomadLand;
		/// <summary>
		/// Guards against adding or removing the amount twice, and it is only set while a land is
		/// known.
		/// </summary>
		private bool _isActive;
		public Point Location { get; }
		public HolidayEmpowerPlugin(PluginModel pluginModel,
			ITileBuilding building,
			INomadLandService nomadLandService)
		{
			_building = building;
			Location = _building.Location;
			_holidayEmpower = int.Parse(pluginModel.Settings["AdditionalHolidayPower"]);
			if (!nomadLandService.TryGetNomadLandByLocation(building.Location, out _nomadLand))
			{
				nomadLandService.AddOrphanHolidayEmpowerPlugin(this);
			}
			// Does nothing when no land was found, which leaves activation to SetNomadLand.
			TryActivate();
			_building.OnDestroyed += BuildingOnDestroyed;
			_building.OnRestored += BuildingOnRestored;
		}
		public void SetNomadLand(NomadLand nomadLand)
		{
			_nomadLand = nomadLand;
			TryActivate();
		}
		private void BuildingOnRestored(object sender, EventArgs e)
		{
			TryActivate();
		}
		private void BuildingOnDestroyed(object sender, EventArgs e)
		{
			TryDeactivate();
		}
		private void TryActivate()
		{
			if (_isActive)
				return;
			if (_nomadLand != null)
			{
				_isActive = true;
				_nomadLand.AddHolidayEmpower(_holidayEmpower);
			}
		}
		private void TryDeactivate()
		{
			if (!_isActive)
				return;
			if (_nomadLand != null)
			{
				_isActive = false;
				_nomadLand.RemoveHolidayEmpower(_holidayEmpower);
			}
		}
		protected override void Disposed()
		{
			base.Disposed();
			TryDeactivate();
			_building.OnDestroyed -= BuildingOnDestroyed;
			_building.OnRestored -= BuildingOnRestored;
		}
	}
}
