/*
 * Placed obstacle with a rotation, a prefab name and occupied cells around a center cell; it also
 * lists an external trading zone and primary and secondary summon zones, and can move to a new
 * center cell.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Obstacles
{
    public interface IObstacle
    {
        Rotation Rotation { get; }
        string PrefabName { get; }

        /// <summary>
        /// Все клетки, которые занимает Препятствие.
        /// </summary>
        Cell[] Cells { get; }

        Cell CenterCell { get; }
        
        HashSet<Cell> ExternalTradingZone { get; }
        
        HashSet<Cell> PrimarySummonZone { get; }
        
        HashSet<Cell> SecondarySummonZone { get; }

        void Move(Cell newCenterCell);
    }
}
