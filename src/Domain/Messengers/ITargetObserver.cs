using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Buildings;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using UnityEngine;
using Orx.Core.Domain.Contracts;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Обозреватель целей
    /// </summary>
    public interface ITargetObserver
    {
        /// <summary> Количество объектов Орды </summary>
        int OrxCount { get; }
        
        /// <summary> Цели миссии </summary>
        IList<IAttackTarget> MissionObjectives { get; }

        /// <summary>
        /// All Orx targets as a lazy sequence; GetAllOrxTargets fills a caller array instead.
        /// </summary>
        IEnumerable<IAttackTarget> AllOrxTargets { get; }

        /// <summary>
        /// Регистрирует юнита как цель для атаки
        /// </summary>
        /// <param name="target">Экземпляр юнита</param>
        void RegisterTarget(IAttackTarget target);

        /// <summary>
        /// Устраняет юнита как цель для атаки из регистра
        /// </summary>
        /// <param name="target">Экземпляр юнита</param>
        void DeleteTarget(IAttackTarget target);

        /// <summary>
        /// Moves the target into the contract target set; MoveFromContractTargets moves it back.
        /// </summary>
        void MoveToContractTargets(IAttackContractTarget target);

        void MoveFromContractTargets(IAttackContractTarget target);

        /// <summary>
        /// Call after a target's taunt changes, so the observer picks up the new value.
        /// </summary>
        void UpdateTargetTaunt(IAttackTarget target);
        
        /// <summary>
        /// Call after a target's mission-objective flag changes, so MissionObjectives stays
        /// current.
        /// </summary>
        void UpdateTargetIsMissionObjective(IAttackTarget target);

        /// <summary>
        /// Проверяет регистр на наличие цели
        /// </summary>
        /// <param name="target">Экземпляр цели</param>
        /// <returns>True, если цель есть в регистре, иначе false</returns>
        bool TargetExists(ITarget target);

        /// <summary>
        /// Returns the target and its distance; the filter defaults to
        /// TargetScanFilterType.Default.
        /// </summary>
        IFollowTarget GetBestNearestFollowTarget(IHealSource healSource, float agrRange, Vector2 position, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default);

        /// <summary>
        /// Поиск лучшей цели для варфрейма.
        /// </summary>
        /// <returns>Возвращает цель, если найдена, иначе Null</returns>
        IAttackTarget GetBestNearestTarget(IDamageSource damageSource, float agrRange, Vector2 position,
                                           bool ignoreInvisible, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default,
                                           IAttackContract<IAttackContractTarget> currentContract = null);

        /// <summary>
        /// Поиск лучшей цели для варфрейма в радиусе атаки.
        /// </summary>
        /// <returns>Возвращает цель, если найдена, иначе Null</returns>
        IAttackTarget GetBestNearestTargetBySquad(ISquad squad, IDamageSource damageSource, float agrRange, Vector2 position,
                                                  bool ignoreInvisible, out float bestDistance, TargetScanFilterType filter = TargetScanFilterType.Default);

        /// <summary>
        /// Поиск ближайшей цели для варфрейма.
        /// </summary>
        bool GetNearestTarget(IDamageInfo damageInfo, float range, Vector2 position,
                              bool ignoreInvisible, out IAttackTarget result, System.Collections.Generic.HashSet<System.Guid> blackList = null);

        /// <summary>
        /// Поиск ближайшей цели для лекаря.
        /// </summary>
        bool GetNearestHealTarget(IHealSource healSource, float range, Vector2 position,
                                  out IHealTarget result, out float distance, System.Collections.Generic.HashSet<System.Guid> blacklist = null, IAttackContract attackContract = null);

        /// <summary>
        /// The caller supplies the result array, so no new array is needed per query; the return
        /// value is the number of targets written to it.
        /// </summary>
        int GetNearestTargets(IDamageInfo damageInfo, float range, Vector2 position, 
                              bool ignoreInvisible, IAttackTarget[] resultTargets);
        
        /// <summary>
        /// The polygon is given as points; returns the number of targets written to resultTargets.
        /// </summary>
        int GetTargetsInsidePolygon(Vector3[] polygonPoints, IDamageInfo damageInfo,
                                    bool ignoreInvisible, IAttackTarget[] resultTargets);

        /// <summary>
        /// Looks up player targets at the given locations; returns the number written to
        /// resultTargets.
        /// </summary>
        int GetPlayerTargetsByLocations(HashSet<Point> locations, IAttackTarget[] resultTargets);

        /// <summary>
        /// Array-filling form of AllOrxTargets; returns the number written.
        /// </summary>
        int GetAllOrxTargets(IAttackTarget[] resultTargets);

        /// <summary>
        /// Searches around the camp position within the scan range; returns false if nothing is
        /// found.
        /// </summary>
        bool TryGetNearestWonderTarget(float wonderScanRange, Vector2 campPosition, out IAttackWonderTarget result, out float distance);
    }
}
