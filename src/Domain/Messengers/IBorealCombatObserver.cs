using Orx.Core.Domain.Units;
using UnityEngine;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Обозреватель боевых единиц
    /// </summary>
    public interface IBorealCombatObserver
    {
        /// <summary>
        /// Добавляет юнита в наблюдаемых
        /// </summary>
        /// <param name="borealUnit"> Юнит </param>
        void Register(IBorealUnit borealUnit);

        /// <summary>
        /// Убирает юнита из списка наблюдаемых
        /// </summary>
        /// <param name="borealUnit"> Юнит </param>
        void Delete(IBorealUnit borealUnit);

        /// <summary>
        /// Проверяет является ли юнит наблюдаемым
        /// </summary>
        /// <param name="target"> Юнит </param>
        /// <returns> True, если юнит наблюдаемый, иначе false </returns>
        bool CombatantExists(IBorealUnit target);

        /// <summary>
        /// Returns false when no target is found; the distance comes out together with the target.
        /// </summary>
        bool TryGetTargetToFollow(Vector2 callerPosition, out IBorealUnit bestTarget, out float distanceToBestTarget);

        /// <summary>
        /// StartFollow and StopFollow mark a unit as being followed or released.
        /// </summary>
        void StartFollow(IBorealUnit target);

        void StopFollow(IBorealUnit target);
    }
}
