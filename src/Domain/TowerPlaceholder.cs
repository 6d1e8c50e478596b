/*
 * Marks a corner where a tower can stand, keeps the set of castle ids around it, and holds the
 * tower once one is set.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings.TowerBuilding;

namespace Orx.Core.Domain
{
    public class TowerPlaceholder
    {
        public IList<Guid> CastleIds = new List<Guid>();

        public Corner Corner { get; }
        public Tower Tower { get; private set; }

        public TowerPlaceholder(Corner corner)
        {
            this.Corner = corner;
        }

        public void AddCastle(Guid castleId)
        {
            // Duplicate ids are ignored, so each castle is listed once.
            if (this.CastleIds.Contains(castleId))
                return;
            
            this.CastleIds.Add(castleId);
        }

        public void SetTower(Tower tower) => this.Tower = tower;
    }
}
