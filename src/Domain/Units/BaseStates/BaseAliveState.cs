/*
 * Base for the states of a living entity. Each state runs on three calls, TargetingTick,
 * DamagingTick and Update, and subclasses hook in through the protected virtual methods. On a
 * targeting tick a state first asks TryChangeStateOnTargetingTick for a replacement and hands it
 * to the context's StateBlock. OnTargetingTick runs only when no change is returned. The base
 * check moves the entity to the waiting-to-resurrect or dead state from the factory whenever its
 * AliveState says so, which is why overrides call it first.
 */
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Transactions;
using System.Collections.Generic;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseAliveState<TEntity, TState> : IState where TEntity : IAliveEntity where TState : class, IState
    {
        private readonly TEntity _entity;
        private readonly IBaseAliveStateContext<TEntity> _context;
        private readonly IBaseAliveStateFactory<TState> _factory;

        protected TEntity Entity => _entity;
        protected AttributeBlock AttributeBlock => _context.AttributeBlock;

        protected BaseAliveState(IBaseAliveStateContext<TEntity> context, IBaseAliveStateFactory<TState> factory)
        {
            _entity = context.Entity;
            _context = context;
            _factory = factory;
        }

        public void TargetingTick()
        {
            if (TryChangeStateOnTargetingTick(out var newState))
            {
                _context.StateBlock.ChangeState(newState);
            }
            else
            {
                OnTargetingTick();
            }
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
            OnDamagingTick(gameSpeed, deltaTime);
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // OnUpdate runs only when TryChangeState returns true. The base always returns true,
            // so a subclass that returns false skips that frame's update.
            if (TryChangeState(gameSpeed, deltaTime))
            {
                OnUpdate(gameSpeed, deltaTime);
            }
        }

        protected virtual bool TryChangeStateOnTargetingTick(out TState newState)
        {
            switch (_entity.AliveState)
            {
                case AliveState.WaitingToResurrect:
                    newState = _factory.GetWaitingToResurrectState();
                    return true;

                case AliveState.Dead:
                    newState = _factory.GetDeadState();
                    return true;

            }

            // Any other AliveState, Alive included, keeps the current state. Because TState is a
            // class, default gives null.
            newState = default(TState);
            return false;
        }

        protected virtual bool TryChangeState(float gameSpeed, float deltaTime)
        {
            return true;
        }

        protected virtual void OnTargetingTick()
        {
        }

        protected virtual void OnDamagingTick(float gameSpeed, float deltaTime)
        {
        }

        protected virtual void OnUpdate(float gameSpeed, float deltaTime)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
