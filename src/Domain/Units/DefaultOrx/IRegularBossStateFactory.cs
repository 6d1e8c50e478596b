/*
 * Extends the base boss factory for RegularBossStateCode, adding jumping, casting and preparing
 * getters beside the inherited sleeping one, so each enum member has a getter. Only the sleeping
 * getter returns the base IState type.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.BaseBoss.States;

namespace Orx.Core.Domain.Units.DefaultOrx
{
    /// <summary>
    /// Boss state factory interface
    /// </summary>
    public interface IRegularBossStateFactory : IBaseBossStateFactory<RegularBossStateCode>
    {
        IRegularBossState GetJumpingState();

        IRegularBossState GetCastingState();

        IRegularBossState GetPreparingState();
    }
}
