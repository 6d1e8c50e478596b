/*
 * Looks up the building's model by code, places the building through the building service, then
 * queues one spell transaction per accepted spell code and lastly a plugin transaction. Spells
 * therefore run before plugins. Building is set only while this transaction is processed.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions.Plugins;
using Orx.Core.Domain.Transactions.Spells;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;

namespace Orx.Core.Domain.Transactions.Buildings
{
    /// <summary>
    /// Adds a building through the building service, then queues its spells and plugins.
    /// </summary>
    public class AddBuildingTransaction : BaseTransaction
    {
        private readonly TileBuilding _tileBuilding;
        private readonly Point _location;
        private readonly Element? _element;
        private readonly bool _isHidden;
        private readonly bool _isNeutral;

        /// <summary>
        /// Only stores the values; nothing is placed until the queue processes this transaction.
        /// Element defaults to none, and hidden and neutral default to false;
        /// StartMissionTransaction passes neutral as true for side buildings.
        /// </summary>
        public AddBuildingTransaction(TileBuilding tileBuilding, Point location, Element? element = null, bool isHidden = false, bool isNeutral = false)
        {
            _tileBuilding = tileBuilding;
            _location = location;
            _element = element;
            _isHidden = isHidden;
            _isNeutral = isNeutral;
        }

        /// <summary>
        /// Null until TryProcessInner has run; afterwards it holds whatever the building service
        /// returned, and the queued spells and plugins are given this object.
        /// </summary>
        public ITileBuilding Building { get; private set; }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext, Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            var buildingModel = context.GameDataManager.Buildings.GetItem(_tileBuilding.BuildingCode);
            // A holiday building placed in a nomad land disposes that land's current holiday
            // building first.
            if (buildingModel.IsHoliday && context.NomadLandService.TryGetNomadLandByLocation(_location, out var nomadLand) && nomadLand.HolidayBuilding != null)
            {
                nomadLand.HolidayBuilding.Dispose();
            }

            // Castle-type buildings go through a separate service call.
            if (buildingModel.Type == BuildingType.BuildingCastle)
            {
                Building = context.BuildingService.AddBuildingCastle(_tileBuilding, _location, _element, _isHidden, _isNeutral);
            }
            else
            {
                Building = context.BuildingService.AddBuilding(_tileBuilding, _location,  _element, _isHidden, _isNeutral);
            }

            // Spells are read from the returned building's model, not from buildingModel; a null
            // list queues no spells, but plugins are still queued.
            var buildingSpells = Building.BuildingModel.Spells;
            if (buildingSpells != null)
            {
                foreach (var spellCode in buildingSpells)
                {
                    // Spells are cast from the new building at its location; rejected codes are
                    // skipped.
                    if (SpellFactory.TryCreateSpell(spellCode, Building, _location, null, context.GameDataManager, out var spell))
                    {
                        transactionsQueue.Enqueue(spell);
                    }
                }
            }

            // Queued after every spell, so plugin setup comes after all of this building's spells.
            transactionsQueue.Enqueue(new TryAddPluginsTransaction(Building));
            return true;
        }
    }
}
