/*
 * Buildings keyed by Guid, plus a check for a building at a location that ignores one entity type.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Repositories
{
    public interface IBuildingsRepository
    {
        Dictionary<Guid, Building> Buildings { get; }

        bool HasBuildingOnLocation(Point location, EntityType entityTypeToIgnore);
    }
}
