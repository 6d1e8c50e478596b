/*
 * Declares flow field position phases and a disposable field that returns the direction to follow
 * at a cell.
 */
using System;
using Orx.Core.Common;

namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public enum FlowFieldPosition
    {
        MovingOutOfField,
        MovingByField,
        AimReached
    }

    public interface IFlowField : IField, IDisposable
    {
        FlowFieldDirection GetMapVector(Cell location);
    }
}
