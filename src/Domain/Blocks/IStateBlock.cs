/*
 * Declares a disposable state-machine block. ChangeState swaps the current IState and
 * OnStateChanged announces the change, while separate tick methods drive general, targeting and
 * damaging work.
 */
using System;
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Blocks
{
    public interface IStateBlock : IDisposable
    {
        IState CurrentState { get; }
        bool IsInFightingState { get; }
        bool IsInChasingState { get; }

        event EventHandler<StateChangedEventArgs> OnStateChanged;

        void ChangeState(IState newState);
        /// <summary>
        /// Besides timing values, the main tick receives the shared context and a queue of
        /// transactions.
        /// </summary>
        void OnTick(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue);
        void OnTargetingTick();
        void OnDamagingTick(float gameSpeed, float deltaTime);
    }
}
