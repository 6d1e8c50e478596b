/*
 * Contributes an initiative amount, read from the plugin settings, to the alley heroes service for
 * as long as the plugin lives, and takes the same amount back on disposal.
 */
using System;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class AlleyHeroesPlugin : BaseEntity, IPlugin, IDisposable
	{
		private const string InitiativeAmountSettingsKey = "InitiativeAmount";
		private readonly IAlleyHeroesService _alleyHeroesService;
		private readonly int _initiativeAmount;
		public AlleyHeroesPlugin(PluginModel pluginModel, IAlleyHeroesService alleyHeroesService)
		{
			_alleyHeroesService = alleyHeroesService;
			_initiativeAmount = int.Parse(pluginModel.Settings[InitiativeAmountSettingsKey]);
			_alleyHeroesService.Add(_initiativeAmount);
		}
		protected override void Disposed()
		{
			base.Disposed();
			// Removes the stored amount that the constructor added, which keeps the service's
			// total balanced.
			_alleyHeroesService.Remove(_initiativeAmount);
		}
	}
}
