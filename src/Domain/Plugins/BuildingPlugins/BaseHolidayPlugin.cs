/*
 * Base for plugins that make a building the holiday building of the nomad land at its location.
 * The constructor binds the building and the given observer to that land and subscribes the
 * subclass's destroyed and restored handlers. Disposal clears the land's holiday building and
 * unsubscribes those handlers.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using UnityEngine;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public abstract class BaseHolidayPlugin : BaseEntity, IPlugin, IDisposable
	{
		private readonly INomadLandService _nomadLandService;
		private readonly ITileBuilding _building;
		/// <summary>
		/// The land is resolved once at construction, and subclasses read its holiday power from
		/// here.
		/// </summary>
		protected readonly NomadLand NomadLand;
		public Point Location => _building.Location;
		public Vector2 Position => _building.Position;
		public Cell CenterCell => _building.CenterCell;
		protected abstract void BuildingOnRestored(object sender, EventArgs e);
		protected abstract void BuildingOnDestroyed(object sender, EventArgs e);
		protected BaseHolidayPlugin(ITileBuilding building, INomadLandService nomadLandService, IHolidayObserver observer)
		{
			_nomadLandService = nomadLandService;
			_building = building;
			NomadLand = nomadLandService.GetNomadLandByLocation(building.Location);
			NomadLand.SetHolidayBuilding(building, observer);
			_building.OnDestroyed += BuildingOnDestroyed;
			_building.OnRestored += BuildingOnRestored;
		}
		protected override void Disposed()
		{
			base.Disposed();
			// Uses the Try form of the lookup, so disposal still unsubscribes the handlers when no
			// land is found at the location.
			if (_nomadLandService.TryGetNomadLandByLocation(_building.Location, out var nomadLand))
				nomadLand.ClearHolidayBuilding();
			_building.OnDestroyed -= BuildingOnDestroyed;
			_building.OnRestored -= BuildingOnRestored;
		}
	}
}
