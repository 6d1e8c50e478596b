/*
 * Makes the building a holiday building whose perk multiplier equals the holiday power of its
 * nomad land. It registers as a provider with the observer that a super observer returns for the
 * perk template named in the settings. The registration follows the building: it is removed on
 * destruction, renewed on restoration and removed on disposal.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Observers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class MissionPerkHolidayPlugin : BaseHolidayPlugin, IMissionPerkHolidayProvider
	{
		private readonly IMissionPerkHolidayObserver _missionPerkHolidayObserver;
		public PerkTemplateModel PerkTemplate { get; }
		public float GetMultiplier()
		{
			return NomadLand.HolidayPower;
		}
		/// <summary>
		/// The chained constructors resolve the template and then its observer before the base
		/// constructor runs. The base call needs the observer as an argument, and a constructor
		/// body cannot run before it.
		/// </summary>
		public MissionPerkHolidayPlugin(PluginModel pluginModel,
			ITileBuilding building,
			INomadLandService nomadLandService,
			IMissionPerkHolidaySuperObserver missionPerkHolidaySuperObserver,
			IGameDataManager gameDataManager) : this(building, GetPerkTemplateModel(pluginModel, gameDataManager), nomadLandService, missionPerkHolidaySuperObserver)
		{
		}
		private MissionPerkHolidayPlugin(ITileBuilding building,
			PerkTemplateModel perkTemplate,
			INomadLandService nomadLandService,
			IMissionPerkHolidaySuperObserver missionPerkHolidaySuperObserver) : this(building,
			perkTemplate,
			missionPerkHolidaySuperObserver.GetObserver(perkTemplate),
			nomadLandService)
		{
		}
		private MissionPerkHolidayPlugin(ITileBuilding building,
			PerkTemplateModel perkTemplate,
			IMissionPerkHolidayObserver missionPerkHolidayObserver,
			INomadLandService nomadLandService) : base(building, nomadLandService, missionPerkHolidayObserver)
		{
			PerkTemplate = perkTemplate;
			_missionPerkHolidayObserver = missionPerkHolidayObserver;
			// Runs after the base constructor has bound the building to its land, so GetMultiplier
			// can already read NomadLand.
			_missionPerkHolidayObserver.Providers.Register(this);
		}
		protected override void BuildingOnRestored(object sender, EventArgs e)
		{
			_missionPerkHolidayObserver.Providers.Register(this);
		}
		protected override void BuildingOnDestroyed(object sender, EventArgs e)
		{
			_missionPerkHolidayObserver.Providers.Remove(this);
		}
		protected override void Disposed()
		{
			base.Disposed();
			_missionPerkHolidayObserver.Providers.Remove(this);
		}
		private static PerkTemplateModel GetPerkTemplateModel(PluginModel pluginModel, IGameDataManager gameDataManager)
		{
			var perkTemplateCode = pluginModel.Settings["PerkTemplateCode"];
			return gameDataManager.PerkTemplates.GetItem(perkTemplateCode);
		}
	}
}
