/*
 * Extends a perk holder with the list of units it spawned.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithSummons : IEntityWithPerks
    {
        List<IUnit> SpawnedUnits { get; }   
    }
}
