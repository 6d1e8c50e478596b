/*
 * Each time a card is played, heals the mission's camp units, boreal camp units, buildings, castle
 * buildings, castle parts and towers. Each target is healed by a configured percentage of its own
 * Health value. The groups are walked in turn, and each target receives a TrueHealInfo built by
 * CreateHealInfo. The played card itself is not inspected, so any card triggers the heal. The
 * handler is attached in the constructor and removed in Disposed.
 */
using System.Globalization;
using UnityEngine;
using Orx.Core.Common;
using Orx.Core.Domain.Camps;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.HealInfos;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldFieldRepairsPlugin : BaseEntity, IPlugin
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly WarriorService _warriorService;
        private readonly CastleService _castleService;

        private readonly float _healthHealRatio;

        public WorldFieldRepairsPlugin(
            PluginModel pluginModel,
            MissionMessenger missionMessenger,
            IMissionDataManager missionDataManager,
            WarriorService warriorService,
            CastleService castleService)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _warriorService = warriorService;
            _castleService = castleService;

            // The setting is a percentage, so 20 becomes 0.2. It is parsed with the invariant
            // culture, like the other float settings.
            _healthHealRatio = float.Parse(pluginModel.Settings["HealthHealPercent"], CultureInfo.InvariantCulture) / 100.0f;

            _missionMessenger.OnCardPlayed += OnCardPlayed;
        }


        private void OnCardPlayed(object sender, CardPlayedEventArgs e)
        {
            foreach (var warriorCampKVPair in _missionDataManager.Camps)
            {
                var units = warriorCampKVPair.Value.Units; // Assuming there is at least one unit left...

                // One heal amount is computed from the first unit and applied to every unit in
                // that camp, so all of them heal by the same number of points.
                var healInfo = CreateHealInfo(units[0]);
                var unitsCount = units.Count;
                for (int i = 0; i < unitsCount; i++)
                {
                    units[i].Heal(healInfo);
                }
            }

            foreach (var kvPair in _warriorService.BorealCamps)
            {
                var unit = kvPair.Value.Unit;

                var healInfo = CreateHealInfo(unit);
                unit.Heal(healInfo);
            }

            foreach (var kvPair in _missionDataManager.Buildings)
            {
                var healInfo = CreateHealInfo(kvPair.Value);
                kvPair.Value.Heal(healInfo);
            }
            
            foreach (var kvPair in _missionDataManager.BuildingCastles)
            {
                var healInfo = CreateHealInfo(kvPair.Value);
                kvPair.Value.Heal(healInfo);
            }
			
            foreach (var kvPair in _missionDataManager.CastleParts)
            {
                var healInfo = CreateHealInfo(kvPair.Value);
                kvPair.Value.Heal(healInfo);
            }

            foreach (var kvPair in _castleService.Towers)
            {
	            // Towers are iterated as the entities themselves, so each one is passed straight
	            // to CreateHealInfo and Heal.
	            var healInfo = CreateHealInfo(kvPair);
	            kvPair.Heal(healInfo);
            }
        }

        private TrueHealInfo CreateHealInfo(IAliveEntity unit)
        {
            // Rounded up: a Health of 45 at 20 percent gives 9, and 44 gives 8.8, which also
            // becomes 9. Any positive Health with a positive ratio therefore heals at least one
            // point.
            var healAmount = Mathf.CeilToInt(unit.Health * _healthHealRatio);
            return new TrueHealInfo(healAmount);
        }



        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnCardPlayed -= OnCardPlayed;
        }
    }
}
