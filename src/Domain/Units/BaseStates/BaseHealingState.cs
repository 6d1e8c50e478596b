/*
 * Drives a healer through repeated heals on one locked target. A strike locks the entity's current
 * target and sets a countdown from the attack rate. Damaging ticks run the countdown down, then
 * heal the locked target and unlock it. On the next targeting tick the unit either leaves the
 * state, when no usable heal target is in range, or starts a fresh strike in OnTargetingTick,
 * which runs only when no change was returned.
 */
using System;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseHealingState<TEntity, TState>
        : BaseActiveState<TEntity, TState>
        where TEntity : IAliveEntity, IEntityWithTarget, IEntityWithLocation, IHealer
        where TState : class, IState
    {
        private readonly IBaseTargetActionStateFactory<TState> _factory;
        private readonly ITargetObserver _targetObserver;
        /// <summary>
        /// Null between a heal and the next targeting tick; a non-null value means a strike is
        /// counting down.
        /// </summary>
        private IHealTarget _lockedTarget;

        private float _timeToNextStrike;
        protected float TimeToNextStrike => _timeToNextStrike;

        protected bool HasLockedTarget => _lockedTarget != null;

        protected BaseHealingState(IBaseTargetActionStateContext<TEntity> context,
            IBaseTargetActionStateFactory<TState> factory,
            float? customTimeToNextStrike = null) : base(context, factory)
        {
            _factory = factory;
            _targetObserver = context.TargetObserver;

            StartStrike(customTimeToNextStrike);
        }

        protected override bool TryChangeStateOnTargetingTick(out TState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                return true;
            }

            // While the locked target still exists, the range and target checks are skipped, so a
            // strike in progress is not broken off by the entity's target moving away or changing.
            if (_lockedTarget == null || !_targetObserver.TargetExists(_lockedTarget))
            {
                UnLockTarget();

                var attackRange =
                    new Lazy<float>(() => AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRange));

                if (Entity.Target == null || Entity.TargetType != TargetType.Heal || Entity.Distance > attackRange.Value)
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

            if (_lockedTarget == null)
                StartStrike();
        }

        protected override void OnDamagingTick(float gameSpeed, float deltaTime)
        {
            base.OnDamagingTick(gameSpeed, deltaTime);

            if (_lockedTarget == null)
                return;

            if (_timeToNextStrike > 0f)
            {
                _timeToNextStrike -= deltaTime * gameSpeed;
            }
            else
            {
                // The heal lands on the tick after the countdown reaches zero or below. With 0.05
                // left, deltaTime 0.1 and gameSpeed 1, the timer goes to -0.05, and the following
                // tick heals.
                Entity.Doctor(_lockedTarget);
                UnLockTarget();
            }
        }

        private void StartStrike(float? customTimeToNextStrike = null)
        {
            LockTarget();

            if (customTimeToNextStrike != null)
            {
                _timeToNextStrike = customTimeToNextStrike.Value;
                return;
            }

            switch (Entity.HealType)
            {
                case HealType.Arrow:
                case HealType.Ray:
                    // Seconds per strike from strikes per minute: an AttackRpm of 30 gives 60 / 30
                    // = 2 seconds, counted down in deltaTime * gameSpeed.
                    _timeToNextStrike = 60f / AttributeBlock.GetAttributeValue<float>(AttributeEnum.AttackRpm);
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Неподдерживаемый тип хила {Entity.HealType}");
            }
        }

        private void LockTarget()
        {
            _lockedTarget = (IHealTarget) Entity.Target;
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
