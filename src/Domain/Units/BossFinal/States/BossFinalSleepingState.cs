/*
 * Sleeping state of the final boss. It waits for a wave spawned event, then wakes the unit and
 * moves it to the castle state, and it does nothing on ticks or updates.
 */
using System.Collections.Generic;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.BossFinal.States
{
    public class BossFinalSleepingState : IUnitState, IState<BossFinalStateCode>
    {
        private readonly BossFinalContext _context;

        private readonly BossFinalStateFactory _factory;

        public bool HasPath => false;

        public UnityEngine.Vector3 Direction => UnityEngine.Vector3.zero;

        public BossFinalStateCode Code => BossFinalStateCode.Sleeping;

        public BossFinalSleepingState(BossFinalContext context, BossFinalStateFactory factory)
        {
            _context = context;
            _context.MissionMessenger.OnWaveSpawned += MissionWaveSpawned;
            _factory = factory;
        }

        private void MissionWaveSpawned(object sender, WaveSpawnedEventArgs e)
        {
            // Awake runs before the switch, so the castle state is entered by an awakened unit.
            _context.Unit.Awake();
            _context.Unit.ChangeState(_factory.GetCastleState());
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }
        
        public void Dispose()
        {
            // Unsubscribing keeps later waves from calling this handler again after the switch.
            _context.MissionMessenger.OnWaveSpawned -= MissionWaveSpawned;
        }

        /// <summary>
        /// Targeting, damaging and update ticks are empty; the sleeping boss acts only through the
        /// wave event.
        /// </summary>
        public void TargetingTick()
        {
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
        }
    }
}
