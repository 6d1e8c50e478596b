/*
 * Grants a mission-wide defence perk that shrinks as waves are defeated and is removed once its
 * bonus would reach zero or less. The constructor sets the starting bonus, computes the per-wave
 * decrease by dividing that bonus by the number of waves to spawn, and adds the first perk. Each
 * WaveDefeated swaps the current perk for a smaller one through the perk service.
 */
using System;
using System.Linq;
using Orx.Core.Common;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
	public class WorldHoldTheLinePlugin : BaseEntity, IPlugin
	{
		private readonly MissionMessenger _missionMessenger;
		private readonly PerkService _perkService;

		private readonly int _decreaseDefencePerWaveDefeated;
		private readonly int _defenceBonus;
		private readonly PerkTemplateModel _perkTemplateModel;

		private Perk _currentPerk;
		private int _waveDefeatedCount;

		public WorldHoldTheLinePlugin(PluginModel pluginModel, MissionMessenger missionMessenger, IGameDataManager gameDataManager, WaveService waveService, PerkService perkService)
		{
			_missionMessenger = missionMessenger;
			_perkService = perkService;

			_missionMessenger.OnWaveDefeated += WaveDefeated;

			_defenceBonus = int.Parse(pluginModel.Settings["DefenceAmount"]);
			var numberOfWaves = waveService.WavesToSpawn.Count();
			// Integer division: 10 defence over 3 waves decreases by 3 per wave, leaving 7, 4 and
			// then 1, while 10 over 5 waves drops by 2 per wave and reaches 0 on the fifth.
			_decreaseDefencePerWaveDefeated = _defenceBonus / numberOfWaves;
			_perkTemplateModel = gameDataManager.PerkTemplates.GetItem(pluginModel.Settings["PerkTemplate"]);
			_currentPerk = new Perk(_perkTemplateModel, AttributeEnum.Defence, _defenceBonus, null);
			_perkService.AddMissionPerk(_currentPerk);
		}

		private void WaveDefeated(object sender, WaveDefeatedEventArgs e)
		{
			// Once the perk has been removed, later waves change nothing.
			if (_currentPerk == null)
			{
				return;
			}

			_waveDefeatedCount++;

			var newDefenceBonus = _defenceBonus - (_decreaseDefencePerWaveDefeated * _waveDefeatedCount);

			// A zero or negative bonus removes the perk rather than replacing it with a
			// non-positive one.
			if (newDefenceBonus <= 0)
			{
				_perkService.RemoveMissionPerk(_currentPerk);
				_currentPerk = null;
				return;
			}

			var newPerk = new Perk(_perkTemplateModel, AttributeEnum.Defence, newDefenceBonus, null);
			// The reference is updated after the replacement, so the next wave replaces the perk
			// that is currently applied.
			_perkService.ReplaceMissionPerk(_currentPerk, newPerk);
			_currentPerk = newPerk;
		}

		protected override void Disposed()
		{
			base.Disposed();
			_missionMessenger.OnWaveDefeated -= WaveDefeated;
		}
	}
}
