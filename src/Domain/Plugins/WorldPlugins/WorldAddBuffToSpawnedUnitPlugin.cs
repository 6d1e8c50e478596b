/*
 * Watches every unit spawn through the mission messenger and gives the configured buff to units
 * that carry all the configured target tags. The tags come from the BuffTargetTags setting and are
 * split into codes once, in the constructor. The buff model is looked up again for each matching
 * spawn. The subscription made in the constructor is dropped in Disposed.
 */
using System.Linq;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.WorldPlugins
{
    public class WorldAddBuffToSpawnedUnitPlugin : BaseEntity, IPlugin
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IGameDataManager _gameDataManager;

        private readonly string _buffCodeToAdd;
        private readonly string[] _buffTargetTags;

        public WorldAddBuffToSpawnedUnitPlugin(PluginModel pluginModel, MissionMessenger missionMessenger, IGameDataManager gameDataManager)
        {
            _missionMessenger = missionMessenger;
            _gameDataManager = gameDataManager;

            _buffCodeToAdd = pluginModel.Settings["BuffCodeToAdd"];

            var buffTargetTags = pluginModel.Settings["BuffTargetTags"];
            _buffTargetTags = buffTargetTags.SettingsStringToCodes();

            _missionMessenger.OnUnitSpawned += OnUnitSpawned;
        }

        private void OnUnitSpawned(IUnit unit)
        {
            if (UnitContainsAllTags(unit))
            {
                AddBuffToUnit(unit);
            }
        }

        /// <summary>
        /// Stops at the first missing tag; with an empty tag list the loop never runs, and every
        /// spawned unit qualifies.
        /// </summary>
        private bool UnitContainsAllTags(IAttackTarget unit)
        {
            bool containsAllTags = true;
            foreach (var tag in _buffTargetTags)
            {
                if (!unit.Tags.Contains(tag))
                {
                    containsAllTags = false;
                    break;
                }
            }
            return containsAllTags;
        }

        private void AddBuffToUnit(IUnit unit)
        {
            var buffModel = _gameDataManager.Buffs.GetItem(_buffCodeToAdd);
            // A new PerkBuffData is built for each unit, so units do not share one buff instance.
            unit.AddBuff(new PerkBuffData(buffModel.Code, _gameDataManager));
        }

        protected override void Disposed()
        {
            base.Disposed();
            _missionMessenger.OnUnitSpawned -= OnUnitSpawned;
        }
    }
}
