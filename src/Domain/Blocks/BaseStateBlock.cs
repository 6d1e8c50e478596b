/*
 * Holds an entity's current state object and forwards targeting, damaging and update ticks to it.
 * ChangeState replaces that state and raises OnStateChanged. Subclasses set CurrentState in their
 * constructor, because the tick methods call it with no null check.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Blocks
{
    public abstract class BaseStateBlock : IStateBlock
    {
        private readonly IEntity _entity;
        public IState CurrentState { get; protected set; }

        /// <summary>
        /// The base throws NotSupportedException for both properties. Subclasses that can report
        /// fighting or chasing override them.
        /// </summary>
        public virtual bool IsInFightingState { get => throw new NotSupportedException(); }
        public virtual bool IsInChasingState { get => throw new NotSupportedException(); }

        public event EventHandler<StateChangedEventArgs> OnStateChanged;

        protected BaseStateBlock(IEntity entity)
        {
            _entity = entity;
        }

        public void ChangeState(IState newState)
        {
            var prevState = CurrentState;
            // The outgoing state is disposed before the new one is installed. The event still
            // reports it as the previous state.
            prevState?.Dispose();
            CurrentState = newState;
            // The sender is null, so handlers must take both states from the event args.
            OnStateChanged?.Invoke(null, new StateChangedEventArgs(prevState, newState));
        }

        public void OnTargetingTick()
        {
            CurrentState.TargetingTick();
        }

        public void OnDamagingTick(float gameSpeed, float deltaTime)
        {
            CurrentState.DamagingTick(gameSpeed, deltaTime);
        }

        public void OnTick(float gameSpeed, float deltaTime, IContext context, 
            System.Collections.Generic.Queue<ITransaction> transactionsQueue)
        {
            CurrentState.Update(gameSpeed, deltaTime, context, transactionsQueue);
        }

        /// <summary>
        /// Only the current state is disposed here, and the event's subscribers are left attached.
        /// </summary>
        public void Dispose()
        {
            CurrentState?.Dispose();
        }
    }
}
