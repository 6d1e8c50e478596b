/*
 * Creates a road part from a tile building model, rotation and location, adds it to the mission's
 * road parts and announces it. It then queues a transaction for each spell code on the model that
 * SpellFactory can build. The new part is exposed through RoadPart so that CloseRoadsTransaction
 * can read it once this transaction is finished.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Transactions.Roads
{
    public class AddRoadPartTransaction: BaseTransaction
    {
        private readonly TileBuildingModel _tileModelBuilding;
        private readonly Rotation _rotation;
        private readonly Point _location;

        public AddRoadPartTransaction(TileBuildingModel tileModelBuilding, Rotation rotation, Point location)
        {
            _tileModelBuilding = tileModelBuilding;
            _rotation = rotation;
            _location = location;
        }

        /// <summary>
        /// Stays null until TryProcessInner runs, so readers must check IsFinished first.
        /// </summary>
        public RoadPart RoadPart { get; private set; }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            RoadPart = new RoadPart(_location, new TileBuilding(_tileModelBuilding, _rotation), context.GameDataManager, context.ObstacleObserver, context.MissionStatisticService,
                context.MissionMessenger, context.PerkService, context.DamageForwardService, context.ChainHitService,
                context.AntiDecorationObserver, context.DeathObserver);

            context.MissionDataManager.RoadParts.Add(RoadPart);
            context.MissionMessenger.RoadPartAdded(RoadPart);
            
            // Spells come from the created part's building model. A code that SpellFactory rejects
            // is skipped without error, and no preselected cards are passed, so spells that need
            // them produce nothing here.
            var spells = RoadPart.BuildingModel.Spells;
            if (spells != null)
            {
                foreach (var spell in spells)
                {
                    if (SpellFactory.TryCreateSpell(spell, RoadPart, _location, null, context.GameDataManager, out var spellTransaction))
                    {
                        transactionsQueue.Enqueue(spellTransaction);
                    }
                }
            }

            return true;
        }
    }
}
