/*
 * Aggression state of the final boss. It does nothing per tick and waits for the next day: when
 * DayStarted arrives through the mission messenger, it switches the unit to the calm state from
 * the factory. It subscribes in its constructor and unsubscribes in Disposed, which it inherits
 * from BaseEntity.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using System.Collections.Generic;

namespace Orx.Core.Domain.Units.BossFinal.States
{
    public class BossFinalAggressionState : BaseEntity, IUnitState, IState<BossFinalStateCode>, IMissionEventConsumer<DayStartedEventArgs>
    {
        private readonly BossFinalContext _context;

        private readonly BossFinalStateFactory _factory;

        public bool HasPath => false;

        public UnityEngine.Vector3 Direction => UnityEngine.Vector3.zero;

        public BossFinalStateCode Code => BossFinalStateCode.Aggression;

        public BossFinalAggressionState(BossFinalContext context, BossFinalStateFactory factory)
        {
            _context = context;
            _factory = factory;

            // Registration starts at construction, so the state reacts to a day start from the
            // moment it is created.
            _context.MissionMessenger.Register<DayStartedEventArgs>(MissionEvent.DayStarted, this);
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }

        public void TargetingTick()
        {
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
        }

        public void Consume(DayStartedEventArgs eventArgs)
        {
            // The calm state's constructor applies the stealth buff and removes the boss from its
            // squad as part of this switch.
            _context.Unit.ChangeState(_factory.GetCalmState());
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Removing the registration keeps a disposed state from switching the boss on a later
            // day.
            _context.MissionMessenger.Remove(MissionEvent.DayStarted, this);
        }
    }
}
