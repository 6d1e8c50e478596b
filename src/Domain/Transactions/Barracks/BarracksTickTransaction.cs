/*
 * Drives barracks spawning on each game tick. A countdown falls by the tick's delta time, and once
 * it is spent, an active barracks with a spawning squad either starts a camp for that squad or
 * summons one warrior into the squad's camp. Starting a camp reserves a location and enqueues a
 * camp-creation transaction followed by a follow-up. The follow-up waits for the camp transaction
 * to finish and then links the new camp to the active squad.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Plugins.BuildingPlugins;
using Orx.Core.Domain.Transactions.Camps;

namespace Orx.Core.Domain.Transactions.Barracks
{
    internal class BarrackOnCampCreatedTransaction : BaseTransaction
    {
        private readonly BarracksPlugin _barracks;
        private readonly CreateCampTransaction _createCampTransaction;

        public BarrackOnCampCreatedTransaction(BarracksPlugin barracks, CreateCampTransaction createCampTransaction)
        {
            _barracks = barracks;
            _createCampTransaction = createCampTransaction;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Returns false without touching the squad until the camp transaction it was built
            // with reports IsFinished.
            if (!_createCampTransaction.IsFinished)
            {
                return false;
            }

            var camp = _createCampTransaction.Camp;
            var squad = _barracks.ActiveSpawningSquad;
            // If creation gave no camp, or the squad already has one, the squad is left unchanged.
            if (camp != null && squad.Camp == null)
            {
                squad.Camp = camp;
                _barracks.TryRemoveSpawningSquadOnUnitSummoned(squad);
            }

            return true;
        }
    }

    public class BarracksTickTransaction : BaseTransaction
    {
        private readonly float _gameDeltaTime;
        private readonly BarracksPlugin _barracks;

        public BarracksTickTransaction(float gameDeltaTime, BarracksPlugin barracks)
        {
            _gameDeltaTime = gameDeltaTime;
            _barracks = barracks;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Example: with 0.3 left and a delta of 0.5, the counter goes to -0.2. Nothing spawns
            // on that tick; the next tick takes the spawn branch and resets the counter.
            if (_barracks.TimeToNextSpawnLeft > 0)
            {
                _barracks.TimeToNextSpawnLeft -= _gameDeltaTime;
            }
            else if (_barracks.IsActive && _barracks.ActiveSpawningSquad != null)
            {
                // The timer is reset before any attempt, so a failed camp start or a missing
                // summon cell waits a full interval before trying again.
                _barracks.ResetTimeToNextSpawn();

                var squad = _barracks.ActiveSpawningSquad;
                if (squad.Camp == null)
                {
                    TryStartSpawningSquad(context, transactionsQueue);
                }
                else if (squad.Camp != null && _barracks.TryGetSummonZoneCell(squad.Camp.Location.ToCell(), out var spawnCell))
                {
                    squad.Camp.AddWarrior(spawnCell);
                    _barracks.TryRemoveSpawningSquadOnUnitSummoned(squad);
                }
            }

            return true;
        }

        /// <summary>
        /// Enqueues nothing unless it obtains, in this order, a camp location outside the currently
        /// reserved ones, a summon cell for it and a successful reservation.
        /// </summary>
        private void TryStartSpawningSquad(IContext context, Queue<ITransaction> transactionsQueue)
        {
            if (_barracks.TryGetCampLocation(out var campLocation, context.WarriorService.ReservedCampLocations))
            {
                if (_barracks.TryGetSummonZoneCell(campLocation.ToCell(), out var spawnCell))
                {
                    if (context.WarriorService.TryReserveLocationForCamp(campLocation))
                    {
                        var createCampTransaction = new CreateCampTransaction(campLocation, _barracks.CampData, spawnCell);
                        transactionsQueue.Enqueue(createCampTransaction);
                        var onCampCreatedTransaction = new BarrackOnCampCreatedTransaction(_barracks, createCampTransaction);
                        transactionsQueue.Enqueue(onCampCreatedTransaction);
                    }
                }
            }
        }
    }
}
