/*
 * Starts the boss in the sleeping state supplied by the factory, set in the base constructor
 * before any subclass constructor body runs.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseBoss;
using System;

namespace Orx.Core.Domain.Blocks
{
    public abstract class BaseBossStateBlock<TStateCode> : BaseStateBlock where TStateCode : Enum
    {
        protected BaseBossStateBlock(IOrxBossUnit entity, IBaseBossStateFactory<TStateCode> factory) : base(entity)
        {
            this.CurrentState = factory.GetSleepingState();
        }
    }
}
