/*
 * Grid dimensions shared by fields: width, height, and maximum X and Y.
 */
using Orx.Core.GameData;

namespace Orx.Core.Domain.Pathfinding
{
    public interface IField
    {
        int Width { get; }
        int Height { get; }
        int MaxX { get; }
        int MaxY { get; }
    }
}
