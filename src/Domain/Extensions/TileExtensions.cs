/*
 * Treats a tile as neutral when its type is either Neutral or NeutralDestructible.
 */
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Extensions
{
    public static class TileExtensions
    {
        public static bool IsNeutral(this TileModel tile)
        {
            return tile.TileType == TileType.Neutral || tile.TileType == TileType.NeutralDestructible;
        }
    }
}
