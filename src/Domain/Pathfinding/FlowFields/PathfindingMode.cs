/*
 * Serializable pathfinding modes: default, boreal and approaching Orx.
 */
using System;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    [Serializable]
    public enum PathfindingMode
    {
        Default,
        Boreal,
        ApproachingOrx
    }
}
