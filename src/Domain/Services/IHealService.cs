/*
 * Defines three heal entry points: an arrow heal from one unit to a target, a direct heal of a
 * target, and a heal at a Unity 2D position.
 */
using Orx.Core.Domain.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Services
{
    /// <summary>
    /// IHealService interface
    /// </summary>
    public interface IHealService
    {
        void ArrowHeal(IUnit healingUnit, IHealTarget healTarget, IArrowHealInfo arrowHealInfo);
        void HealTarget(IHealTarget healTarget, IHealInfo healInfo);
        void HealAtPosition(Vector2 hitPosition, IHealInfo healInfo);
    }
}
