/*
 * Runs one mission simulation tick by calling the services and observers in a fixed order. Caches
 * are reset first. The update, reveal, targeting, path, damage, healing, bloodlust and
 * resurrection phases run only while gameSpeed is above zero, but the win check, fatigue and
 * disposal run on every call, including while paused. Most phases are broadcast through
 * MissionMessenger or run as transactions, and the consumer lists are read from the tick observer
 * once, in the constructor.
 */
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins;
using Orx.Core.Domain.Services.Plugins;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Transactions.Barracks;
using Orx.Core.Domain.Transactions.Missions;
using System;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class MonoService
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly ITransactionService _transactionService;
        private readonly ITickObserver _tickObserver;
        private readonly MissionWorldPluginsService _missionWorldPluginsService;
        private readonly FogService _fogService;
        private readonly GoldService _goldService;
        private readonly WorldService _worldService;
        private readonly IPlayerDeckService _playerDeckService;
        private readonly IPluginService _pluginService;
        private readonly IDeathObserver _deathObserver;
        private readonly List<ITargetingTickConsumer> _targetingTickConsumers;
        private readonly List<ITickConsumer> _tickObserverTickConsumers;
        private readonly List<IRecalculatePathTickConsumer> _recalculatePathTickConsumers;

        public MonoService(MissionMessenger missionMessenger, ITransactionService transactionService, ITickObserver tickObserver, MissionWorldPluginsService missionWorldPluginsService, FogService fogService, GoldService goldService, WorldService worldService, IPlayerDeckService playerDeckService, IPluginService pluginService, IDeathObserver deathObserver)
        {
            _missionMessenger = missionMessenger;
            _transactionService = transactionService;
            _tickObserver = tickObserver;
            _missionWorldPluginsService = missionWorldPluginsService;
            _fogService = fogService;
            _goldService = goldService;
            _worldService = worldService;
            _playerDeckService = playerDeckService;
            _pluginService = pluginService;
            _deathObserver = deathObserver;

            _tickObserverTickConsumers = tickObserver.TickConsumers;
            _targetingTickConsumers = tickObserver.TargetingTickConsumers;
            _recalculatePathTickConsumers = tickObserver.RecalculatePathTickConsumers;
        }

        /// <summary>
        /// A gameSpeed of zero or below counts as paused, and then only the cache reset, win check,
        /// fatigue and disposal run. The cache reset runs first, so FogService and the other
        /// reset-cache consumers handle the previous tick's changes before any phase. Destroy runs
        /// last, after every other step.
        /// </summary>
        public void Tick(float gameSpeed, float deltaTime)
        {
            ResetCache();

            if (gameSpeed > 0)
            {
                Update(gameSpeed, deltaTime);
                RevealTick(gameSpeed, deltaTime);
                Targeting(gameSpeed, deltaTime);
                RecalculatePath(gameSpeed, deltaTime);
                Damage(gameSpeed, deltaTime);
                AutoHeal(gameSpeed, deltaTime);
                RecalculateBloodlust();
                Resurrect(gameSpeed, deltaTime);
            }

            _transactionService.Process(new CheckWinTransaction(), null);

            TryApplyFatigue();

            Destroy();
        }

        /// <summary>
        /// Applies only when ShufflesPerTick and World.Fatigue are both above zero. The wave-time
        /// change is their product: fatigue 2 with 3 shuffles per tick gives 6. This runs even
        /// while paused.
        /// </summary>
        private void TryApplyFatigue()
        {
            var shufflesPerTick = _playerDeckService.ShufflesPerTick;
            if (shufflesPerTick > 0)
            {
                var fatigueAmount = _worldService.World.Fatigue;
                if (fatigueAmount > 0)
                {
                    _transactionService.Process(new Domain.Transactions.Waves.ChangeTimeWaveServiceTransaction(fatigueAmount * shufflesPerTick), null);
                }
            }
        }

        /// <summary>
        /// The messenger cache is reset first, then the ResetCacheTick broadcast lets FogService
        /// apply pending dynamic fog, and then the observer, deck, death and plugin caches are
        /// reset.
        /// </summary>
        private void ResetCache()
        {
            _missionMessenger.ResetCache();
            _missionMessenger.Invoke(new ResetCacheTickEventArgs());
            _tickObserver.ResetCache();
            _playerDeckService.ResetCache();
            _deathObserver.ResetCache();
            _pluginService.Plugins.TryResetCache();
        }

        private void Update(float gameSpeed, float deltaTime)
        {
            _missionMessenger.Invoke(new TickEventArgs(gameSpeed, deltaTime));
            // Scaled time for the wave, barracks and wonder transactions; gameSpeed 2 and
            // deltaTime 0.5 give 1.
            var waveTime = gameSpeed * deltaTime;
            _transactionService.Process(new Domain.Transactions.Waves.AddTimeWaveServiceTransaction(waveTime), null);
            _worldService.OnTick(gameSpeed, deltaTime);
            _goldService.OnTick(gameSpeed, deltaTime);

            // The count is read once, so consumers appended during the loop first run on the next
            // tick. Each consumer runs inside its own TickTransaction.
            for (int i = 0, len = _tickObserverTickConsumers.Count; i < len; i++)
            {
                _transactionService.Process(new Domain.Transactions.Ticks.TickTransaction(gameSpeed, deltaTime, _tickObserverTickConsumers[i]), null);
            }
            foreach (var plugin in _missionWorldPluginsService.MissionWorldPlugins)
            {
                if (plugin is IPluginWithUpdate p)
                {
                    p.OnUpdate(gameSpeed, deltaTime);
                }
            }

            // The first matching branch wins. Barracks and spawn-wonders plugins are advanced by
            // waveTime through transactions and do not get OnUpdate here; other updatable plugins
            // get OnUpdate with the raw speed and delta.
            for (int i = 0, len = _pluginService.Plugins.Entities.Count; i < len; i++)
            {
                var plugin = _pluginService.Plugins.Entities[i];

                if (plugin is Domain.Plugins.BuildingPlugins.BarracksPlugin barracks)
                {
                    _transactionService.Process(new BarracksTickTransaction(waveTime, barracks), null);
                }
                else if (plugin is Domain.Plugins.BuildingPlugins.SpawnWondersPlugin spawnWondersPlugin)
                {
                    _transactionService.Process(new Domain.Transactions.Wonders.SpawnWondersPluginTickTransaction(waveTime, spawnWondersPlugin), null);
                }
                else if (plugin is IPluginWithUpdate updatablePlugin)
                {
                    updatablePlugin.OnUpdate(gameSpeed, deltaTime);
                }
            }
        }

        private void RevealTick(float gameSpeed, float deltaTime)
        {
            _missionMessenger.Invoke(new RevealTickEventArgs(gameSpeed, deltaTime));
        }

        private void Targeting(float gameSpeed, float deltaTime)
        {
            _missionMessenger.Invoke(new TargetingTickEventArgs(gameSpeed, deltaTime)); // To units update towers target
            for (int i = 0, len = _targetingTickConsumers.Count; i < len; i++)
            {
                _targetingTickConsumers[i].OnTargetingTick(gameSpeed, deltaTime); // Tower calculate shoot
            }
        }

        /// <summary>
        /// Fog is rebuilt before the other path consumers run, so they see the visibility left by
        /// this tick's earlier phases.
        /// </summary>
        private void RecalculatePath(float gameSpeed, float deltaTime)
        {
            _fogService.OnRecalculatePathTick(gameSpeed, deltaTime);
            for (int i = 0, len = _recalculatePathTickConsumers.Count; i < len; i++)
            {
                _recalculatePathTickConsumers[i].OnRecalculatePathTick(gameSpeed, deltaTime);
            }
        }

        private void Damage(float gameSpeed, float deltaTime)
        {
            // Damage
            _missionMessenger.Invoke(new DamagingTickEventArgs(gameSpeed, deltaTime));
            // Signalled only after every damage handler has run.
            _missionMessenger.DamageTickEnded();
        }

        private void AutoHeal(float gameSpeed, float deltaTime)
        {
            _missionMessenger.Invoke(new HealTickEventArgs(gameSpeed, deltaTime));
        }

        private void Resurrect(float gameSpeed, float deltaTime)
        {
            _missionMessenger.Invoke(new ResurrectTickEventArgs(gameSpeed, deltaTime));
        }

        /// <summary>
        /// Skipped when DeadPerTickIds is empty. Otherwise each active berserk unit's bloodlust is
        /// recalculated, with the count read once before the loop.
        /// </summary>
        private void RecalculateBloodlust()
        {
            if (_deathObserver.DeadPerTickIds.Count < 1)
            {
                return;
            }

            for (int i = 0, len = _tickObserver.ActiveBerserkOrxUnitCollection.Entities.Count; i < len; i++)
            {
                var berserkOrxUnit = _tickObserver.ActiveBerserkOrxUnitCollection.Entities[i];
                // That transaction causes damage, and damage causes crushing effects, so transaction may cause death so many times, (BetaSpawnProcedure meh)
                _transactionService.Process(new Domain.Transactions.RecalculateBloodlustBerserkOrxUnitTransaction(berserkOrxUnit), null);
            }
        }

        /// <summary>
        /// The last step of every tick, reached even while paused.
        /// </summary>
        private void Destroy()
        {
            // Destroyer
            _missionMessenger.Invoke(new DisposeTickEventArgs());
        }
    }
}
