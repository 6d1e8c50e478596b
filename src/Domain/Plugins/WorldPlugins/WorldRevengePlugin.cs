/*
 * Gives orx units a health bonus that grows with every orx killed in the mission. Kill events only
 * count and set a dirty flag. The next ResetCacheTick builds one new percentage health perk, swaps
 * it onto all orx units in the mission data and refreshes a static status whose localized text
 * shows the bonus. Orx spawned afterwards get the current perk on spawn. The constructor
 * subscribes to kills, spawns and ResetCacheTick, and Disposed removes all three.
 */
using System.Globalization;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.LocalizationData;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
	public class WorldRevengePlugin : BaseEntity, IPluginWithUpdate, IMissionEventConsumer<ResetCacheTickEventArgs>
    {
        private const string RevengeStatusCode = "status_plugin_revenge";

        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly StatusObserver _statusObserver;
        private readonly float _healthBonusPercentPerKilledOrx;
        private readonly PerkTemplateModel _perkTemplateModel;
        /// <summary>
        /// Localized once in the constructor and used as a format string; its first placeholder
        /// receives the bonus percentage.
        /// </summary>
        private readonly string _statusDescription;

        /// <summary>
        /// Batches updates: any number of kills between two cache ticks cause a single perk
        /// rebuild.
        /// </summary>
        private bool _perkUpdateRequired;
        private int _numberOfKilledOrx;
        private Perk _activePerk;

        public PluginType PluginType => PluginType.WorldRevenge;

        public WorldRevengePlugin(PluginModel pluginModel, IGameDataManager gameDataManager, MissionMessenger missionMessenger,
            IMissionDataManager missionDataManager, StatusObserver statusObserver)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _statusObserver = statusObserver;

            _healthBonusPercentPerKilledOrx = float.Parse(pluginModel.Settings["HealthBonusPercentPerKilledOrx"], CultureInfo.InvariantCulture);

            _perkTemplateModel = gameDataManager.PerkTemplates.GetItem("perk_template_revenge");

            var statusModel = gameDataManager.Statuses.GetItem(RevengeStatusCode);
            _statusDescription = LocalizationDataManager.Translate(statusModel.DescriptionTranslation);

            missionMessenger.OnOrxKilled += OnOrxKilled;
            missionMessenger.OnUnitSpawned += OnUnitSpawned;
            missionMessenger.Register(MissionEvent.ResetCacheTick, this);
        }

        public void OnUpdate(float gameSpeed, float deltaTime)
        {
        }

        private void OnUnitSpawned(IUnit unit)
        {
            // No perk exists before the first rebuild, so spawns are ignored until a kill has been
            // processed.
            if (_activePerk == null)
            {
                return;
            }

            if (unit.Data.UnitType.IsOrx())
            {
                unit.AddPerk(_activePerk);
            }
        }

        private void OnOrxKilled(object sender, UnitKilledEventArgs e)
        {
            _numberOfKilledOrx++;

            _perkUpdateRequired = true;
        }

        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            if (_perkUpdateRequired == false)
            {
                return;
            }

            // E.g. 2.5 per kill after 4 kills gives 10; the bonus is recomputed from the kill
            // count each time, not added to.
            var healthBonusPercent = _healthBonusPercentPerKilledOrx * _numberOfKilledOrx;

            var newPerk = new Perk(_perkTemplateModel, AttributeEnum.Health, null, healthBonusPercent);

            UpdatePerkOnOrxes(newPerk);
            UpdateStatus(healthBonusPercent);

            _activePerk = newPerk;
            _perkUpdateRequired = false;
        }

        private void UpdatePerkOnOrxes(Perk newPerk)
        {
            foreach (IOrxUnit orxUnit in _missionDataManager.Orx.Values)
            {
                // The previous perk is passed so each unit swaps it for the new one; on the first
                // rebuild it is still null.
                orxUnit.ReplacePerk(_activePerk, newPerk);
            }
        }

        private void UpdateStatus(float bonusHealthPercent)
        {
            // Removed before re-adding under the same code, so the status is rebuilt with the new
            // description.
            _statusObserver.RemoveMissionStatus(RevengeStatusCode);

            string description = string.Format(_statusDescription, bonusHealthPercent);
            _statusObserver.AddStaticStatus(RevengeStatusCode, 1, description);
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnOrxKilled -= OnOrxKilled;
            _missionMessenger.OnUnitSpawned -= OnUnitSpawned;
            _missionMessenger.Remove(MissionEvent.ResetCacheTick, this);
        }
    }
}
