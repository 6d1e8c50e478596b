/*
 * Declares a block exposing an entity's world position together with its grid cell and point
 * location.
 */
using Orx.Core.Common;
using UnityEngine;

namespace Orx.Core.Domain.Blocks
{
    public interface IPositionBlock
    {
        Vector2 Position { get; }
        Cell Cell { get; }
        Point Location { get; }
    }
}
