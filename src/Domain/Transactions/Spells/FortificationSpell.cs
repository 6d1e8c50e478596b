/*
 * Turns a spell cast at a map point into fortifications on nearby buildings. TryProcessInner reads
 * the building codes and tier from the spell settings. It then has GetSuitableBuildings fill a
 * pooled set with the buildings in a radius-1 circle around the point that carry the "Smallhouse"
 * tag. ApplySpell runs for each of them, fires the barracks trigger plugin and creates or upgrades
 * the fortification at that building's location. Processing reports success even when no building
 * qualifies.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Environments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Models;
using UnityEngine.Pool;

namespace Orx.Core.Domain.Transactions.Spells
{
    public class FortificationSpell : BaseTransaction
    {
        private readonly SpellModel _spellModel;
        /// <summary>
        /// Radius passed to GetCircleRangeHashSet when collecting the affected points.
        /// </summary>
        private const int CircleRangeRadius = 1;
        private readonly Point _location;

        public FortificationSpell(SpellModel spellModel, Point location)
        {
            _spellModel = spellModel;
            _location = location;
        }

        protected override bool TryProcessInner(IContext context, ITransactionContext transactionContext,
            Queue<ITransaction> transactionsQueue, List<IMissionEventArgs> messageOutbox)
        {
            // Both settings keys must exist. A missing key or a tier that is not an integer throws
            // before any building is touched.
            var fortificationBuildingCodes = StringExtensions.SettingsStringToCodes(_spellModel.Settings["BuildingCodes"]);
            var fortificationTier = int.Parse(_spellModel.Settings["FortificationTier"]);

            // Disposing the holder at the end of the method returns the set to the pool, so the
            // set must not be kept after this method returns.
            using var usedBuildingsHolder = CollectionPool<HashSet<IBuilding>, IBuilding>.Get(out var suitableBuildings);
            GetSuitableBuildings(_location, context.MissionDataManager, suitableBuildings);
            foreach (var building in suitableBuildings)
            {
                ApplySpell(context, building.Location,  fortificationBuildingCodes, fortificationTier);
            }

            return true;
        }

        /// <summary>
        /// Adds to suitableBuildings without clearing it, so callers pass an empty set. Being
        /// public and static, it can be called without a spell instance.
        /// </summary>
        public static void GetSuitableBuildings(Point spellTargetLocation, IMissionDataManager missionDataManager,
            HashSet<IBuilding> suitableBuildings)
        {
            using var locationHashSet = CollectionPool<HashSet<Point>, Point>.Get(out var locationsAffectedBySpell);
            
            spellTargetLocation.GetCircleRangeHashSet(CircleRangeRadius, locationsAffectedBySpell, false);
            foreach (var building in missionDataManager.Buildings.Values)
            {
                if (BuildingIsSuitable(locationsAffectedBySpell, building))
                {
                    suitableBuildings.Add(building);
                }
            }
        }

        /// <summary>
        /// A building's exact location must be among the affected points, and it needs a non-null
        /// tag collection that contains "Smallhouse".
        /// </summary>
        private static bool BuildingIsSuitable(HashSet<Point> locationsAffectedBySpell, IBuilding building)
        {
            return locationsAffectedBySpell.Contains(building.Location)
                   && building.Tags != null 
                   && building.Tags.ContainsElement("Smallhouse");
        }

        private void ApplySpell(IContext context, Point location, string[] fortificationBuildingCodes,
            int fortificationTier)
        {
            // The plugin is evoked for every suitable building, whether or not its fortification
            // ends up changed.
            context.PluginService.TryEvokeBarracksTriggerPluginAtLocation(location);
            var fortificationExists = context.FortificationService.HasFortificationAtLocation(location, out var fortification);
            if (fortificationExists)
            {
                // Only a higher tier upgrades. An existing tier 2 with a spell tier of 3 is
                // upgraded, while tier 3 against 3, or 4 against 3, is left unchanged.
                if (fortificationTier > fortification.FortificationTier)
                {
                    context.FortificationService.UpgradeFortification(fortification, fortificationBuildingCodes, fortificationTier);
                }
            }
            else
            {
                context.FortificationService.CreateFortification(fortificationBuildingCodes, fortificationTier, location);
            }
        }
    }
}
