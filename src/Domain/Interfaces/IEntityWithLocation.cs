/*
 * Gives an entity a grid point, a two-dimensional world position and a centre cell.
 */
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.Domain.Interfaces
{
    public interface IEntityWithLocation
    {
        Point Location { get; }
        Vector2 Position { get; }
        Cell CenterCell { get; }
    }
}
