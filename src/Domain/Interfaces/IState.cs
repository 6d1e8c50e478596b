/*
 * Defines a state driven by a frame update, which gets game speed, delta time, a context and a
 * transaction queue, plus separate targeting and damaging ticks; the generic variant adds an enum
 * code.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Interfaces
{
    public interface IState : IDisposable
    {
        void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue);
        void TargetingTick();
        void DamagingTick(float gameSpeed, float deltaTime);
    }
}

namespace Orx.Core.Domain.Interfaces
{
    public interface IState<out TCode> : IState where TCode : Enum
    {
        TCode Code { get;  }
    }
}
