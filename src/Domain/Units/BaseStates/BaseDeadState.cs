/*
 * Holds a dead entity until it lives again, either revived by other means or restored by a timer.
 * The constructor starts a timer only if the entity needs restoring, has a positive restore time,
 * and has either no restore provider or one that currently allows restoring; with a provider it
 * also announces a cooldown counter. Update moves the state block to the alive state when the
 * entity is alive again or when the timer ends after calling Restore.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.EventArguments;
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Transactions;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseDeadState<TEntity, TState> : IState where TEntity : IAliveEntity, IRestorable
        where TState : class, IState
    {
        private readonly IBaseDeadStateContext<TEntity> _context;
        private readonly IBaseDeadStateFactory<TState> _factory;

        /// <summary>
        /// Null when no timed restore applies; the state then only waits for the entity to become
        /// alive.
        /// </summary>
        private Timer _restoreTimer;

        protected BaseDeadState(IBaseDeadStateContext<TEntity> context, IBaseDeadStateFactory<TState> factory)
        {
            _context = context;
            _factory = factory;
            if (context.Entity.NeedRestore && context.Entity.TimeToRestore > 0 && (context.Entity.RestoreProvider == null ||
                                                                                         context.Entity.RestoreProvider.CanRestore()))
            {
                _restoreTimer = new Timer(context.Entity.TimeToRestore);
		        if(context.Entity.RestoreProvider != null)
                    _context.MissionMessenger.Invoke(new RestoreByTimeCooldownCounterCreatedEventArgs(context.Entity.RestoreProvider, context.Entity));
            }
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // If something else revived the entity, the cooldown counter is withdrawn and the
            // alive state is requested.
            if (_context.Entity.AliveState == Enums.AliveState.Alive)
            {
                TryInvokeRestoreCounterRemovedMessage();
                _context.StateBlock.ChangeState(_factory.GetAliveState());
            }

            if (_restoreTimer != null)
            {
                // A provider that stops allowing restore withdraws the counter and stops the
                // timer.
                if (_context.Entity.RestoreProvider != null && !_context.Entity.RestoreProvider.CanRestore())
                {
                    TryInvokeRestoreCounterRemovedMessage();
                    _restoreTimer.Stop();
                }

                // The timer advances by game-scaled time; for example, deltaTime 0.1 at gameSpeed
                // 1.5 counts 0.15.
                if (_restoreTimer.TryStopOnTick(deltaTime * gameSpeed))
                {
                    _context.Entity.Restore();
                    _context.StateBlock.ChangeState(_factory.GetAliveState());
                }
            }
        }
        public void TargetingTick() { }
        public void DamagingTick(float gameSpeed, float deltaTime) { }

        /// <summary>
        /// Sends the removal message only when both a timer and a provider exist, the same case in
        /// which the creation message was sent.
        /// </summary>
        private void TryInvokeRestoreCounterRemovedMessage()
        {
            if (_restoreTimer != null && _context.Entity.RestoreProvider != null)
                _context.MissionMessenger.Invoke(new RestoreByTimeCooldownCounterRemovedEventArgs(_context.Entity.RestoreProvider));
        }

        public void Dispose()
        {
            _restoreTimer = null;
        }
    }
}
