/*
 * Timer driven by game time for a wonder-spawning plugin, which keeps all state between ticks.
 * While TimeToNextSpawnLeft is positive it only counts down. At zero it queues the wonder chosen
 * earlier, picks the next random wonder, restarts the cooldown, and announces it as a building
 * cooldown counter. If the wonder service already holds WondersAmountToStopSpawn wonders, nothing
 * is picked and the timer is set to 2 seconds to re-check the limit.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Helpers;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.Helpers;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Wonders
{
    internal class SpawnWondersPluginTickTransaction : BaseTransaction
    {
        private const float SecondsBetweenSpawnAttempts = 2f;
        private readonly float _gameDeltaTime;
        private readonly SpawnWondersPlugin _spawnWondersPlugin;

        public SpawnWondersPluginTickTransaction(float gameDeltaTime, SpawnWondersPlugin spawnWondersPlugin)
        {
            _gameDeltaTime = gameDeltaTime;
            _spawnWondersPlugin = spawnWondersPlugin;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Overshoot is not carried over: 0.5 s left with a 0.8 s delta leaves -0.3, and the
            // spawn happens on the next tick.
            if (_spawnWondersPlugin.TimeToNextSpawnLeft > 0f)
            {
                _spawnWondersPlugin.TimeToNextSpawnLeft -= _gameDeltaTime;
                
                return true;
            }

            // Null when no wonder was picked last time, such as after hitting the limit. It is
            // cleared after queuing so each pick spawns once.
            if (_spawnWondersPlugin.WonderToSpawn != null)
            {
                transactionsQueue.Enqueue(new SpawnWonderTransaction(_spawnWondersPlugin.WonderToSpawn.Code));
                _spawnWondersPlugin.WonderToSpawn = null;
            }

            // Picking the next wonder right after queuing the previous one makes the cooldown run
            // between consecutive spawns.
            if (!TrySetWonderToSpawnAndResetTimer(context.WonderService, context.MissionMessenger, context.GameDataManager))
            {
                _spawnWondersPlugin.TimeToNextSpawnLeft = SecondsBetweenSpawnAttempts;
            }

            return true;
        }

        private bool TrySetWonderToSpawnAndResetTimer(IWonderService wonderService, IMissionMessenger missionMessenger, IGameDataManager gameDataManager)
        {
            if (wonderService.WondersCount < _spawnWondersPlugin.WondersAmountToStopSpawn)
            {
                // The code is chosen at a random index below the array length.
                var code = _spawnWondersPlugin.WonderCodesToSpawn[RandomHelper.TrueRnd.Next(_spawnWondersPlugin.WonderCodesToSpawn.Length)];
                var wonderToSpawn = gameDataManager.Wonders.GetItem(code);
                _spawnWondersPlugin.WonderToSpawn = wonderToSpawn; // tirigger spawn after cooldown.
                _spawnWondersPlugin.TimeToNextSpawnLeft = _spawnWondersPlugin.SpawnCooldownSeconds;
                // Tells listeners a cooldown counter started at the plugin building's id and
                // location, with the full cooldown and the chosen wonder's icon.
                missionMessenger.Invoke(new BuildingCooldownCounterCreatedEventArgs(_spawnWondersPlugin.Building.Id, _spawnWondersPlugin.Building.Location, _spawnWondersPlugin.SpawnCooldownSeconds, wonderToSpawn.CooldownIcon));
                return true;
            }

            return false;   // cannot spawn anymory.
        }
    }
}
