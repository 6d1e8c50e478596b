/*
 * Calm state of the final boss. On creation it applies the stealth buff to the boss and takes it
 * out of its squad. On the next wave spawn it removes that buff and starts a walk step.
 */
using Orx.Core.Domain.Buffs;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Units.BossFinal.States
{
    public class BossFinalCalmState : IUnitState, IState<BossFinalStateCode>
    {
        private readonly BossFinalContext _context;

        private readonly BuffModel _buffModel;

        public bool HasPath => false;

        public UnityEngine.Vector3 Direction => UnityEngine.Vector3.zero;

        public BossFinalStateCode Code => BossFinalStateCode.Calm;

        public BossFinalCalmState(BossFinalContext context)
        {
            _context = context;
            _context.MissionMessenger.OnWaveSpawned += StartMoving;
            
            _buffModel = _context.GameDataManager.Buffs.GetItem("buff_boss_final_stealth");
            // The buff is looked up by code here but removed later by its group code in
            // StartMoving.
            _context.Unit.AddBuff(new PerkBuffData(_buffModel.Code, _context.GameDataManager));
            
            _context.Squad.RemoveUnit(_context.Unit);
        }
        
        /// <summary>
        /// Runs on every wave spawned while subscribed, so each such wave before Dispose starts
        /// another walk step.
        /// </summary>
        private void StartMoving(object sender, WaveSpawnedEventArgs e)
        {
            _context.Unit.RemoveBuff(_buffModel.BuffGroupCode);
            _context.Unit.StartWalk();
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }
        
        public void Dispose()
        {
            // Unsubscribing stops later waves from moving the boss once this state is replaced.
            _context.MissionMessenger.OnWaveSpawned -= StartMoving;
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
    }
}
