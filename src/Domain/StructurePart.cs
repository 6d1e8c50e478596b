/*
 * Base for tiles that together make one structure. It fixes the base building flags: restorable,
 * with a construction state, on the player side, visible, not an objective, no element. It looks
 * up the building model from the tile's building code. A part joins its structure through
 * OnGroupFinished. Equality and hashing go by entity Id, so parts work as set members and
 * dictionary keys.
 */
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain
{
    public abstract class StructurePart<T> : BaseTileBuilding, IEquatable<StructurePart<T>> where T : IStructure
    {
        /// <summary>
        /// Stays unset (default) until OnGroupFinished runs.
        /// </summary>
        public T Structure { get; set; }

        protected StructurePart(EntityType entityType,
            Point location,
            TileBuilding tileBuilding,
            PerkTarget perkTarget,
            IGameDataManager gameDataManager,
            IObstacleObserver obstacleObserver,
            MissionStatisticService missionStatisticService,
            MissionMessenger missionMessenger,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IAntiDecorationObserver antiDecorationObserver,
            IDeathObserver deathObserver
            ) : base(
        entityType,
        location,
        tileBuilding,
        canRestore: true,
        hasInConstructionState: true,
        isOnPlayerSide: true,
        isMissionObjective: false,
        isHidden: false,
        perkTarget: perkTarget,
        element: null,
        obstacleObserver: obstacleObserver,
        missionStatisticService: missionStatisticService,
        missionMessenger: missionMessenger,
        perkService: perkService,
        gameDataManager: gameDataManager,
        damageForwardService: damageForwardService,
        chainHitService: chainHitService,
        antiDecorationObserver: antiDecorationObserver,
        buildingModel: gameDataManager.Buildings.GetItem(tileBuilding.BuildingCode),
        deathObserver: deathObserver)
        {
        }

        /// <summary>
        /// Hashes by Id to match Equals, which also compares Ids.
        /// </summary>
        public override int GetHashCode() => Id.GetHashCode();

        /// <summary>
        /// Sets the owning structure before finishing construction, so the part already points at
        /// its structure when construction finishes.
        /// </summary>
        public void OnGroupFinished(T structure, bool isMissionObjective)
        {
            this.Structure = structure;
            this.OnConstructionFinished(isMissionObjective);
        }

        public bool Equals(StructurePart<T> other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Two different instances with the same Id count as equal.
            return object.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact same runtime type, so different subclasses are never equal even
            // with matching Ids.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((StructurePart<T>) obj);
        }
    }
}
