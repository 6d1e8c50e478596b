/*
 * Mixin for state contexts that pathfind, giving the path service and the pathfinding mode the
 * entity uses.
 */
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.Domain.Services;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IStateContextWithPathService
    {
        PathService PathService { get; }
        PathfindingMode PathfindingMode { get; }
    }
}
