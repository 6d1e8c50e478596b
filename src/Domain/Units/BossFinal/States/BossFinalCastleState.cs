/*
 * Castle phase of the final boss. Each spawned wave either opens portals or, on the last counted
 * wave, sends the boss to aggression. At night, a countdown fires a random curse every CastTime
 * seconds of scaled time and reports its progress to the unit.
 */
using System.Collections.Generic;
using System.Globalization;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Transactions;
using Orx.Core.Domain.Units.BaseBoss;
using Orx.Core.Domain.Units.DefaultOrx;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.BossFinal.States
{
    public class BossFinalCastleState : IUnitState, IState<BossFinalStateCode>
    {
        private readonly float _castTime;
        private readonly BossFinalContext _context;
        private readonly BossFinalStateFactory _factory;

        private int _waveLeftToTransition;
        private float _currentCastTimer;

        public bool HasPath => false;

        public UnityEngine.Vector3 Direction => UnityEngine.Vector3.zero;

        public BossFinalStateCode Code => BossFinalStateCode.SittingInCastle;

        public BossFinalCastleState(BossFinalContext context, BossFinalStateFactory factory)
        {
            _context = context;
            _factory = factory;

            var settings = _context.BossService.BossModel.Settings;
            _castTime = float.Parse(settings["CastTime"], CultureInfo.InvariantCulture);
            // A LengthCastlePhaseWaveCount of 3 means portals on the first two waves and the
            // switch on the third; a value of 1 or less switches on the first wave.
            _waveLeftToTransition = int.Parse(settings["LengthCastlePhaseWaveCount"]);
            _context.MissionMessenger.OnWaveSpawned += WaveSpawned;
            ResetCastTimer();
        }

        private void WaveSpawned(object sender, WaveSpawnedEventArgs e)
        {
            if (_waveLeftToTransition > 1)
            {
                _context.Unit.CreatePortals();
                _waveLeftToTransition--;
            }
            else
            {
                _context.Unit.ChangeState(_factory.GetAggressionState());
                // Resets this state's own timer after the switch; the state stays subscribed to
                // waves until it is disposed.
                ResetCastTimer();
            }
        }

        public void AttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue, bool oldValue)
        {
        }
        
        public void Dispose()
        {
            _context.MissionMessenger.OnWaveSpawned -= WaveSpawned;
        }

        public void TargetingTick()
        {
        }

        public void DamagingTick(float gameSpeed, float deltaTime)
        {
        }

        public void Update(float gameSpeed, float deltaTime, IContext context, Queue<ITransaction> transactionsQueue)
        {
            // During the day the countdown is paused, not reset.
            if (!_context.DayNightService.IsNight)
            {
                return;
            }

            // The curse fires on the first update after the timer drops below zero, and the timer
            // is reset before the cast.
            if (_currentCastTimer < 0)
            {
                ResetCastTimer();
                _context.Unit.CastCurse(context, transactionsQueue);
            }
            else
            {
                _currentCastTimer -= deltaTime * gameSpeed;
                // Progress runs from 1 toward 0 as the timer counts down, and the last value
                // reported may be slightly below 0.
                _context.Unit.UpdateCastingProgress(_currentCastTimer / _castTime);
            }
        }

        private void ResetCastTimer()
        {
            _currentCastTimer = _castTime;
        }
    }
}
