/*
 * Keeps a Boreal unit collecting a wonder target. The constructor starts the collection and sets a
 * countdown from the unit's collect time. Each update spends game-speed-scaled time, and
 * CollectWonder is called once the countdown is below zero. Each transition made in this class
 * cancels the collection before leaving.
 */
using Orx.Core.Common.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;
using UnityEngine;

namespace Orx.Core.Domain.Units.DefaultBorealUnitBehaviour.States
{
    public class DefaultBorealUnitCollectingWonderState : BaseActiveState<IBorealUnit, IDefaultBorealUnitState>, IDefaultBorealUnitState
    {
        private readonly DefaultBorealUnitStateFactory _factory;
        /// <summary>
        /// Seconds remaining, scaled by game speed and counted down from
        /// Entity.SecondsToCollectTreasure.
        /// </summary>
        private float _timeTillCollectionCompleted;

        public DefaultBorealUnitStateCode Code => DefaultBorealUnitStateCode.CollectingTreasure;

        public bool HasPath => false;
        public Vector3 Direction => Vector3.zero;

        public DefaultBorealUnitCollectingWonderState(DefaultBorealUnitStateContext context, DefaultBorealUnitStateFactory factory)
            : base(context, factory)
        {
            _factory = factory;
            _timeTillCollectionCompleted = Entity.SecondsToCollectTreasure;
            // The cast throws unless the target is an ICollectableWonderTarget; the factory builds
            // this state only for a Collectable target type.
            Entity.StartWonderCollection((ICollectableWonderTarget)Entity.Target);
        }

        protected override bool TryChangeStateOnTargetingTick(out IDefaultBorealUnitState newState)
        {
            if (base.TryChangeStateOnTargetingTick(out newState))
            {
                Entity.CancelWonderCollection();
                return true;
            }

            // Aggression overrides collecting: the target-found choice is re-run, which may pick
            // fighting or chasing.
            if (Entity.InAggressionMode)
            {
                newState = _factory.GetStateOnTargetFound();
                Entity.CancelWonderCollection();
                return true;
            }

            // The null check must come first because AimPosition is read from the target; a lost
            // target or one that moved out of collecting range ends collection.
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

            // The check runs before the decrement and needs a strictly negative value. Example:
            // with 2 seconds, gameSpeed 1 and deltaTime 0.5, the value goes 1.5, 1, 0.5, 0, -0.5,
            // and CollectWonder fires on the sixth update.
            if (_timeTillCollectionCompleted < 0)
            {
                Entity.CollectWonder();
                return;
            }            
            
            _timeTillCollectionCompleted -= gameSpeed * deltaTime;
        }
    }
}
