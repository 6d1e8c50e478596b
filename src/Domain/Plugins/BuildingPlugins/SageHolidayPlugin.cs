/*
 * Makes the building a holiday building and registers it with the sage holiday observer as a
 * provider whose multiplier percent grows with its land's holiday power. The registration is
 * dropped on destruction or disposal and renewed on restoration.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class SageHolidayPlugin : BaseHolidayPlugin, ISageHolidayProvider
	{
		private readonly ISageHolidayObserver _sageHolidayObserver;
		private readonly int _multiplierPercentPerHolidayPower;
		public float GetMultiplierPercent()
		{
			// Scales the land's current holiday power by the configured percent, so a power of 3
			// with a setting of 5 gives 15.
			return NomadLand.HolidayPower * _multiplierPercentPerHolidayPower;
		}
		public SageHolidayPlugin(PluginModel pluginModel,
			ITileBuilding building,
			INomadLandService nomadLandService,
			ISageHolidayObserver sageHolidayObserver) : base(building, nomadLandService, sageHolidayObserver)
		{
			_sageHolidayObserver = sageHolidayObserver;
			_multiplierPercentPerHolidayPower = int.Parse(pluginModel.Settings["MultiplierPercentPerTile"]);
			sageHolidayObserver.Providers.Register(this);
		}
		protected override void BuildingOnRestored(object sender, EventArgs e)
		{
			_sageHolidayObserver.Providers.Register(this);
		}
		protected override void BuildingOnDestroyed(object sender, EventArgs e)
		{
			_sageHolidayObserver.Providers.Remove(this);
		}
		protected override void Disposed()
		{
			base.Disposed();
			_sageHolidayObserver.Providers.Remove(this);
		}
	}
}
