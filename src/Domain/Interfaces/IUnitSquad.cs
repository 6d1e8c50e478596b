/*
 * Describes a squad whose units are held in a set, with registration, removal and a replaceable
 * contract.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Pathfinding.TargetSets;

namespace Orx.Core.Domain.Interfaces
{
    public interface IUnitSquad : ISquad
    {
        IContract Contract { get; }
        HashSet<IUnit> Units { get; }
        void RegisterUnit(IUnit unit);
        void RemoveUnit(IUnit unit);
        void SetContract(IContract contract);
    }
}
