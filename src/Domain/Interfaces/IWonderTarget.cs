/*
 * Extends a contract target with the WonderType it represents.
 */
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.Pathfinding.TargetSets;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces
{
    public interface IWonderTarget : IContractTarget
    {
        WonderType WonderType { get; }
    }
}
