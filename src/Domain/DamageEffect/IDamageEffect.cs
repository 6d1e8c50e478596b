/*
 * Declares a damage effect entity with a mediator, exposing its effect type and damage info.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.DamageEffect
{
    public interface IDamageEffect : IBaseEntityWithMediator
    {
        DamageEffectType Type { get; }
        IDamageEffectInfo DamageInfo { get; }
    }
}
