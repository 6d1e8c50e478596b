/*
 * Creates one castle part at a location from a tile building model and rotation, registers it by
 * id in the mission data, announces it through the outbox and queues its follow-up work. The
 * created part is kept in a public property, so the castle-closing transaction can read it once
 * this one has finished.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Plugins;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Transactions.Castles
{
    public class AddCastlePartTransaction : BaseTransaction
    {
        private readonly TileBuildingModel _tileModelBuilding;
        private readonly Rotation _rotation;
        private readonly Point _location;

        public AddCastlePartTransaction(TileBuildingModel tileModelBuilding, Rotation rotation, Point location)
        {
            _tileModelBuilding = tileModelBuilding;
            _rotation = rotation;
            _location = location;
        }

        public CastlePart CastlePart { get; private set; }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            CastlePart = new CastlePart(_location, new TileBuilding(_tileModelBuilding, _rotation), context.GameDataManager,
                context.TargetObserver, context.ObstacleObserver, context.MissionStatisticService,
                context.MissionDataManager, context.AreaEffectObserver, context.MissionMessenger,
                context.PerkService, context.DamageForwardService, context.ChainHitService, 
                context.AntiDecorationObserver, context.DeathObserver);
            // Parts are keyed by their Id, which the castle-closing step later uses to look them
            // up.
            context.MissionDataManager.CastleParts.Add(CastlePart.Id, CastlePart);
            context.MissionMessenger.CastlePartAdded(CastlePart, messageOutbox);

            // Spell codes from the building model are optional. Each code that SpellFactory turns
            // into a spell is enqueued with this part and location, and codes it rejects are
            // skipped.
            var castlePartSpells = CastlePart.BuildingModel.Spells;
            if (castlePartSpells != null)
            {
                foreach (var spellCode in castlePartSpells)
                {
                    if (SpellFactory.TryCreateSpell(spellCode, CastlePart, _location, null, context.GameDataManager, out var spell))
                    {
                        transactionsQueue.Enqueue(spell);
                    }
                }
            }
            // Enqueued after the spells, so plugin setup comes behind them in the queue.
            transactionsQueue.Enqueue(new TryAddPluginsTransaction(CastlePart));
            return true;
        }
    }
}
