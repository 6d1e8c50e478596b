/*
 * Declares a located camp entity holding its list of monster units and a unit squad.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.Monster;

namespace Orx.Core.Domain.Camps
{
    public interface IMonsterCamp : ICamp, IEntity, IEntityWithLocation
    {
        List<MonsterUnit> Units { get; }
        IUnitSquad UnitSquad { get; }
    }
}
