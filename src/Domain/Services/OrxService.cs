/*
 * Spawns orx units for wave parts, the mission's commander, bosses and curses, and tracks each in
 * the mission data's Orx map until the unit is disposed. Start subscribes to wave-part spawns and
 * to the error-dispose and dispose-tick events; without it this service spawns no wave parts.
 * Units reported through DisposeOnError are queued and disposed together on the next dispose tick.
 * The constructor also resolves the corruption perks for every orx model of each clan that defines
 * perks for the campaign's corruption level.
 */
using JetBrains.Annotations;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Common.Helpers;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Factories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Orx.Core.Domain.Services
{
    public class OrxService : BaseEntity, IMissionEventConsumer<RequestDisposeOnErrorEventArgs>, IMissionEventConsumer<DisposeTickEventArgs>
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IMissionDataManager _missionDataManager;
        private readonly UnitFactory _unitFactory;
        private readonly IGameDataManager _gameDataManager;

        /// <summary>
        /// Units queued by DisposeOnError requests, disposed and cleared on the next DestroyTick
        /// event.
        /// </summary>
        private readonly List<IOrxUnit> _orxToDestroyOnError = new List<IOrxUnit>();
        /// <summary>
        /// Keyed by orx model code; all models of one clan share the same perk list instance.
        /// </summary>
        public Dictionary<string, List<Perk>> OrxCorruptionPerks { get; } = new Dictionary<string, List<Perk>>();

        public PerkTemplateModel BloodlastPerkTemplate { get; }

        public OrxService(MissionMessenger missionMessenger, IMissionDataManager missionDataManager, UnitFactory unitFactory,
                          [NotNull] IGameDataManager gameDataManager, IPerkService perkService,
                          [NotNull] CampaignService campaignService)
        {
            _missionMessenger = missionMessenger;
            _missionDataManager = missionDataManager;
            _unitFactory = unitFactory;
            _gameDataManager = gameDataManager;

            // Replaces any existing map, so units tracked before this service was created are no
            // longer listed.
            missionDataManager.Orx = new Dictionary<Guid, IOrxUnit>(ListCapacity.OrxCapacity);

            BloodlastPerkTemplate = gameDataManager.PerkTemplates.GetItem("perk_template_bloodlust");
            var corruptionLevel = campaignService.Campaign.CorruptionLevel;

            foreach (var orxClanModel in _gameDataManager.OrxClans.Values)
            {
                // Clans with no perk codes, or none for the campaign's corruption level, add no
                // entries; Add throws if an orx model code appears in two qualifying clans.
                if (orxClanModel.CorruptionPerkCodes == null || !orxClanModel.CorruptionPerkCodes.TryGetValue(corruptionLevel, out var perkCodes))
                    continue;
                var perks = perkCodes.Select(perkService.GetPerk).ToList();

                foreach (var orxModelCode in orxClanModel.Orx.Values)
                {
                    OrxCorruptionPerks.Add(orxModelCode, perks);
                }
            }
        }

        public void Start()
        {
            _missionMessenger.OnWavePartSpawned += OnWavePartSpawned;
            _missionMessenger.Register<RequestDisposeOnErrorEventArgs>(MissionEvent.DisposeOnError, this);
            _missionMessenger.Register<DisposeTickEventArgs>(MissionEvent.DestroyTick, this);
        }

        private void OnWavePartSpawned(object sender, WavePartSpawnedEventArgs eventArgs)
        {
            SpawnWavePart(eventArgs.WavePart);
            // The commander spawns only with the last primary wave and only when none is alive.
            // Once one part of that wave spawns it, OrxCommander is set and alive, so later parts
            // of the same wave skip it; after it is disposed the reference is cleared and a later
            // part can spawn a new one.
            if (!string.IsNullOrEmpty(_missionDataManager.Mission.OrxCommanderCode) &&
                eventArgs.WavePart.Wave.IsLastPrimaryWave &&
                (_missionDataManager.OrxCommander == null || _missionDataManager.OrxCommander.AliveState == AliveState.Dead))
            {
                var orxCommanderModel = _gameDataManager.OrxCommanders.GetItem(_missionDataManager.Mission.OrxCommanderCode);
                SpawnOrxCommander(orxCommanderModel.UnitCode, eventArgs.WavePart.Location, eventArgs.WavePart);
            }
        }

        private void SpawnOrxCommander(string commanderUnitCode, Point spawnLocation, WavePart wavePart)
        {
            var unitModel = _gameDataManager.Orxes.GetItem(commanderUnitCode);
            // Spawns a group of one and keeps its only unit as the commander; it is also added to
            // the wave part that triggered it.
            _missionDataManager.OrxCommander = SpawnOrxGroup(unitModel, 1, spawnLocation.ToV2(), wavePart).First();
        }

        private void SpawnWavePart(WavePart wavePart)
        {
            foreach (var unitRecord in wavePart.OrxCount)
            {
                var currentMultiplier = wavePart.Wave.WaveMultiplier;
                // The cast truncates toward zero. Example: 3 orx with multiplier 1.5 gives 4.5, so
                // 4 spawn; each unit type of the part gets its own squad.
                var valueWithMultiplier = (int)(unitRecord.Value * currentMultiplier);
                var unitModel = _gameDataManager.Orxes.GetItem(unitRecord.Key);
                SpawnOrxGroup(unitModel, valueWithMultiplier, wavePart.Location.ToV2(), wavePart);
            }
        }

        /// <summary>
        /// Bosses spawn at the boss service's spawn corner and are tracked in the Orx map, but are
        /// not added to a wave part and raise no OrxGroupSpawned message.
        /// </summary>
        public IOrxBossUnit SpawnOrxBoss(OrxBossModel model, BossService bossService, OrxPortalService orxPortalService)
        {
            var orxModel = GameDataManager.Instance.Orxes.GetItem(model.UnitCode);
            var tags = orxModel.Attributes.First(x => x.AttributeCode == AttributeEnum.Tags).BasicList;
            var squad = new OrxUnitSquad(tags);
            var orxUnit = _unitFactory.CreateBoss(this, bossService, orxPortalService, orxModel, bossService.SpawnCorner.ToV2(), squad);

            OnOrxSpawned(orxUnit);

            return orxUnit;
        }

        public IOrxUnit[] SpawnOnCurse(string unitCode, int unitCount, Point location)
        {
            var unitModel = _gameDataManager.Orxes.GetItem(unitCode);
            return SpawnOnCurse(unitModel, unitCount, location);
        }

        public IOrxUnit[] SpawnOnCurse(OrxModel unitModel, int unitCount, Point location)
        {
            // Curse spawns belong to no wave part, so a TrojanOrx model spawns nothing here and
            // only an error is logged.
            return SpawnOrxGroup(unitModel, unitCount, location.ToV2(), null);
        }

        public IOrxUnit[] SpawnOrxGroup(OrxModel unitModel, int unitCount, UnityEngine.Vector2 location, WavePart wavePart)
        {
            // First throws if the model has no Tags attribute; all units of the group share one
            // squad built from those tags and spawn at the same location.
            var tags = unitModel.Attributes.First(x => x.AttributeCode == AttributeEnum.Tags).BasicList;
            var squad = new OrxUnitSquad(tags);

            IOrxUnit[] orxUnits;

            if (unitModel.UnitType == UnitType.TrojanOrx)
            {
                orxUnits = SummonOrxTrojanGroup(squad, unitModel, unitCount, location, wavePart);
            }
            else
            {
                orxUnits = new IOrxUnit[unitCount];
                for (var i = 0; i < unitCount; i++)
                {
                    var unit = _unitFactory.CreateOrx(this, unitModel, location, squad);
                    orxUnits[i] = unit;
                    OnOrxSpawned(unit);
                }
            }

            // The squad handler only unsubscribes itself when the squad is disposed.
            squad.OnDisposed += OnSquadDisposed;

            wavePart?.AddOrx(orxUnits);
            // Sent even when the array is empty, for a count of 0 or a TrojanOrx refused outside a
            // wave.
            _missionMessenger.OrxGroupSpawned(orxUnits, location);

            return orxUnits;
        }

        private IOrxUnit[] SummonOrxTrojanGroup(OrxUnitSquad squad, OrxModel unitModel, int unitCount,
                                                UnityEngine.Vector2 location, WavePart wavePart)
        {
            if (wavePart == null)
            {
                UnityConsole.LogError("SummonOrxTrojanGroup: Unable to spawn TrojanOrx out of wave!");
                return Array.Empty<IOrxUnit>();
            }

            var orxSpawnPoint = wavePart.OrxSpawnPoint;
            var elementCode = ElementHelper.GetElementCodeFromAttributes(unitModel.Attributes);
            // The mini orx is the clan's unit for the trojan's element, and the number each trojan
            // carries is looked up by the wave index.
            var miniOrx = _gameDataManager.Orxes.GetItem(orxSpawnPoint.OrxClanSpawnInfo.Orx[elementCode]);
            var miniOrxCount = orxSpawnPoint.OrxClanSpawnInfo.OrxTrojanNumbers[wavePart.Wave.Index];

            var result = new IOrxUnit[unitCount];

            for (var i = 0; i < unitCount; i++)
            {
                var trojanUnit = _unitFactory.CreateOrxTrojan(this, unitModel, location, squad, miniOrx, miniOrxCount);
                result[i] = trojanUnit;
                OnOrxSpawned(trojanUnit);
            }

            return result;
        }

        private void OnOrxSpawned(IOrxUnit unit)
        {
            // Dictionary.Add throws on a duplicate unit id.
            _missionDataManager.Orx.Add(unit.Id, unit);
            unit.OnDisposed += OnUnitOnDisposed;
        }

        /// <summary>
        /// Removes the unit from the Orx map and clears the commander reference when it was the
        /// commander, which lets OnWavePartSpawned spawn a new one.
        /// </summary>
        private void OnUnitOnDisposed(object sender, EventArgs e)
        {
            var entityOnDisposed = (IAliveEntity)sender;
            _missionDataManager.Orx.Remove(entityOnDisposed.Id);
            if (_missionDataManager.OrxCommander?.Id == entityOnDisposed.Id)
            {
                _missionDataManager.OrxCommander = null;
            }

            entityOnDisposed.OnDisposed -= OnUnitOnDisposed;
        }

        private void OnSquadDisposed(object sender, EventArgs e)
        {
            var squad = (OrxUnitSquad)sender;
            squad.OnDisposed -= OnSquadDisposed;
        }

        /// <summary>
        /// Only orx units are queued; other units in the request are ignored.
        /// </summary>
        public void Consume(RequestDisposeOnErrorEventArgs eventArgs)
        {
            if (eventArgs.Unit is IOrxUnit orxUnit)
            {
                _orxToDestroyOnError.Add(orxUnit);
            }
        }

        public void Consume(DisposeTickEventArgs eventArgs)
        {
            foreach (var orxUnit in _orxToDestroyOnError)
            {
                orxUnit.Dispose();
            }
            _orxToDestroyOnError.Clear();
        }

        public void KillAllOrx()
        {
            // Copies the values first so the map can change during the loop; bosses are left
            // alive.
            var orx = _missionDataManager.Orx.Values.ToArray();
            foreach (var orxUnit in orx)
            {
                if (orxUnit is IOrxBossUnit)
                    continue;

                orxUnit.Kill(false);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Each Dispose removes its unit from the Orx map through OnUnitOnDisposed, so the
            // values are copied to an array before looping.
            var orx = _missionDataManager.Orx.Values.ToArray();
            foreach (var orxUnit in orx)
            {
                orxUnit.Dispose();
            }
        }
    }
}
