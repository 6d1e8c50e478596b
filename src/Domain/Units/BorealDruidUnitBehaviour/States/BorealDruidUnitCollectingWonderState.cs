/*
 * Holds the druid still while it collects a wonder target over time. The constructor starts
 * collection on the entity and starts a countdown from the entity's collection time. Updates
 * reduce the countdown scaled by game speed. Every exit from this state cancels the collection on
 * the entity before leaving.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.BorealDruidUnitBehaviour.States
{
    public class BorealDruidUnitCollectingWonderState : BaseActiveState<IBorealUnit, IBorealDruidUnitState>, IBorealDruidUnitState
    {
        private readonly BorealDruidUnitStateFactory _factory;

        private float _timeTillCollectionCompleted;

        public BorealDruidUnitStateCode Code => BorealDruidUnitStateCode.CollectingTreasure;
        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public BorealDruidUnitCollectingWonderState(BorealDruidUnitStateContext context, BorealDruidUnitStateFactory factory) : base(context, factory)
        {
            _factory = factory;

            _timeTillCollectionCompleted = Entity.SecondsToCollectTreasure;
            // The target is cast to ICollectableWonderTarget; the shown caller builds this state
            // only when TargetType is Collectable.
            Entity.StartWonderCollection((ICollectableWonderTarget)Entity.Target);
        }

        protected override bool TryChangeStateOnTargetingTick(out IBorealDruidUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                Entity.CancelWonderCollection();
                return true;
            }

            // Aggression mode interrupts collecting and reruns target selection.
            if (Entity.InAggressionMode)
            {
                newState = _factory.GetStateOnTargetFound();
                Entity.CancelWonderCollection();
                return true;
            }

            if (Entity.Target == null || !Entity.Position.IsInRange(Entity.Target.AimPosition, Constants.BorealCollectingRange))
            {
                newState = _factory.GetActiveState();
                Entity.CancelWonderCollection();
                return true;
            }

            return false;
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);

            // Strict test. With 3 seconds, game speed 2 and delta 0.5, each update subtracts 1:
            // the timer reaches 0 after three updates and -1 after four, and CollectWonder runs on
            // the fifth. From then on it is called on each update while the state lasts.
            if (_timeTillCollectionCompleted < 0)
            {
                Entity.CollectWonder();
            }
            else
            {
                _timeTillCollectionCompleted -= gameSpeed * deltaTime;
            }
        }
    }
}
