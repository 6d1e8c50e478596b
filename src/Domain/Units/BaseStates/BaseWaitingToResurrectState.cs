/*
 * Idles an entity until it comes back to life. Update polls the entity's AliveState and, once it
 * is Alive, has the StateBlock switch to the factory's alive state. Targeting and damaging ticks
 * do nothing, so the entity neither picks targets nor deals damage while waiting. The state holds
 * nothing to release.
 */
using Orx.Core.Domain.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Transactions;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;

namespace Orx.Core.Domain.Units.BaseStates
{
    public class BaseWaitingToResurrectState<TEntity, TState> : IState
        where TEntity : IAliveEntity
        where TState : class, IState
    {
        private readonly IBaseWaitingToResurrectStateContext<TEntity> _context;
        private readonly IBaseWaitingToResurrectStateFactory<TState> _factory;

        /// <summary>
        /// Protected, so the class is created only through subclasses such as the unit-specific
        /// waiting states.
        /// </summary>
        protected BaseWaitingToResurrectState(IBaseWaitingToResurrectStateContext<TEntity> context, IBaseWaitingToResurrectStateFactory<TState> factory)
        {
            _context = context;
            _factory = factory;
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            switch (_context.Entity.AliveState)
            {
                case AliveState.Alive:
                    _context.StateBlock.ChangeState(_factory.GetAliveState());
                    break;
            }
        }

        public void TargetingTick()
        {
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }

        public void Dispose()
        {
        }
    }
}
