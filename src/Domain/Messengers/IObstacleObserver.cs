using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;
using Orx.Core.Domain.Buildings;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Интерфейс получения информации о занятых тайлах
    /// </summary>
    public interface IObstacleObserver
    {
        /// <summary>
        /// Occupied cells keyed by cell; exposed directly to readers.
        /// </summary>
        Dictionary<Cell, ObstacleCell> ObstacleCells { get; }

        /// <summary>
        /// Занята ли клетка
        /// </summary>
        /// <param name="cell">Клетка</param>
        /// <returns>True, если занята</returns>
        bool IsObstacle(Cell cell);

        /// <summary>
        /// Зарегистрирует здание как занятый тайл
        /// </summary>
        /// <param name="baseTileBuilding">Экземпляр здания</param>
        void RegisterTarget(IEntityWithObstacle baseTileBuilding);

        /// <summary>
        /// Устраняет здание как занятый тайл из регистра
        /// </summary>
        /// <param name="baseTileBuilding">Экземпляр здания</param>
        void DeleteTarget(IEntityWithObstacle baseTileBuilding);
    }
}
