/*
 * Counts down the Trojan's cast time and then has it spawn its squad; it has no path and no
 * direction. Only damaging ticks do anything, and the other state callbacks are empty.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;
using UnityEngine;

namespace Orx.Core.Domain.Units.TrojanOrxBehaviour.States
{
    public class TrojanSpawningSquadState : ITrojanOrxUnitState
    {
        private readonly TrojanOrxUnit _unit;
        private float _castTimer;

        public TrojanOrxUnitStateCode Code => TrojanOrxUnitStateCode.SpawningSquad;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public TrojanSpawningSquadState(TrojanOrxUnitStateContext context)
        {
            _unit = context.Entity;
            _castTimer = _unit.TimeToCastAfterPathComplete;
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
            // Game speed scales the time removed; for example, deltaTime 0.02 at speed 2 takes
            // 0.04 s off the timer.
            var fixedDeltaTime = deltaTime * gameSpeed;
            
            // Checked before the decrement. With CastTime 1 and steps of 0.5 s, the spawn happens
            // on the third tick; CastTime 0 spawns on the first.
            if (_castTimer <= 0)
            {
                _unit.SpawnSquad();
            }

            _castTimer -= fixedDeltaTime;
        }

        public void Dispose()
        {
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
        }

        public void TargetingTick()
        {
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }
    }
}
