/*
 * Declares a boss casting progress delegate, and a factory covariant in its enum state code that
 * supplies the sleeping state.
 */
using System;

namespace Orx.Core.Domain.Units.BaseBoss
{
    public delegate void BossCastingProcessingEventHandler(float currentPercent);
    
    public interface IBaseBossStateFactory<out TStateCode> 
        where TStateCode : Enum
    {
        Interfaces.IState<TStateCode> GetSleepingState();
    }
}
