/*
 * Runs a unit's attack cycle against its target. A strike locks the current target and its
 * distance, then waits 60 / AttackRpm game-scaled seconds on damaging ticks before calling Strike
 * on the locked target and unlocking it. Targeting ticks switch to the out-of-range state when the
 * locked target is gone and the entity's target is missing, not an attack target, or beyond attack
 * range. Otherwise an unlocked state relocks while time remains, or begins a new strike.
 */
using System;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Pathfinding.FlowFields;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseFightingState<TEntity, TState> :
        BaseActiveState<TEntity, TState>
        where TEntity : IAliveEntity, IEntityWithTarget, IDamager where TState : class, IState
    {
        private readonly IBaseTargetActionStateFactory<TState> _factory;
        private readonly ITargetObserver _targetObserver;
        private readonly MissionMessenger _missionMessenger;
        private readonly TEntity _damager;

        /// <summary>
        /// Target and distance captured when the strike began, so the hit lands on them even if
        /// Entity.Target changes during the wind-up.
        /// </summary>
        private IAttackTarget _lockedTarget;
        private float _lockedDamageDistance;
        /// <summary>
        /// Remaining wind-up before the hit, in game-scaled seconds. It is set only by StartStrike.
        /// </summary>
        private float _timeToNextStrike;

        protected BaseFightingState(IBaseTargetActionStateContext<TEntity> context, IBaseTargetActionStateFactory<TState> factory)
            : base(context, factory)
        {
            _factory = factory;
            _targetObserver = context.TargetObserver;
            _missionMessenger = context.MissionMessenger;
            _damager = context.Entity;

            StartStrike();
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // The range check runs only when the locked target is null or no longer exists in the
            // observer. A locked target that still exists keeps this state even if it left range.
            if (_lockedTarget == null || !_targetObserver.TargetExists(_lockedTarget))
            {
                UnLockTarget();

                // Lazy delays the attribute read until the first two conditions fail to decide the
                // exit.
                var attackRange = new Lazy<float>(() => AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange));
                if (Entity.Target == null || Entity.TargetType != TargetType.Attack || Entity.Distance > attackRange.Value)
                {
                    newState = _factory.GetOutOfActionRangeState();
                    return true;
                }
            }

            return false;
        }

        protected override void OnTargetingTick()
        {
            base.OnTargetingTick();

            // After an unlock, any remaining wind-up relocks the current target. With none left, a
            // new strike begins and sets a fresh wind-up.
            if (_lockedTarget == null)
            {
                if (_timeToNextStrike > 0)
                {
                    LockTarget();
                    return;
                }

                StartStrike();
            }
        }

        protected override void OnDamagingTick(float gameSpeed, float deltaTime)
        {
            base.OnDamagingTick(gameSpeed, deltaTime);

            if (_lockedTarget == null)
            {
                return;
            }

            // Counting down and striking happen on separate ticks: the tick that brings the timer
            // to zero or below only subtracts, and the next one deals the hit.
            if (_timeToNextStrike > 0)
            {
                _timeToNextStrike -= deltaTime * gameSpeed;
                return;
            }

            _missionMessenger.EntityDealingHit();
            _damager.Strike(_lockedTarget, _lockedDamageDistance);
            OnStrike();

            UnLockTarget();
        }

        protected virtual void OnStrike()
        {
        }

        private void StartStrike()
        {
            LockTarget();

            var attackType = AttributeBlock.GetAttributeValue<DamageType>(AttributeEnum.DamageType);
            switch (attackType)
            {
                case DamageType.Arrow:
                case DamageType.Ray:
                case DamageType.Line:
                case DamageType.Melee:
                    // For example, an AttackRpm of 30 gives 60 / 30 = 2 seconds before the hit.
                    // Any other damage type throws.
                    _timeToNextStrike = 60f / AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRpm);
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Неподдерживаемый тип атаки {attackType}");
            }
        }

        private void LockTarget()
        {
            _lockedTarget = (IAttackTarget)Entity.Target;
            _lockedDamageDistance = Entity.Distance;
        }

        private void UnLockTarget()
        {
            _lockedTarget = null;
        }
        
        public override void Dispose()
        {
            base.Dispose();
            UnLockTarget();
        }
    }
}
