/*
 * Adds speed jitter to chasing a squad. The orx's speed is reset to a randomized value around
 * BasicSpeed on entry, whenever the entity reports a speed change, and each time a scaled-time
 * countdown runs out, after which a new countdown is drawn. Dispose removes the event subscription
 * made in the constructor.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Interfaces.States;
using Orx.Core.Helpers;
using System;

namespace Orx.Core.Domain.Units.BaseStates
{
    public abstract class BaseOrxChasingSquadState<TEntity, TState> : BaseChasingSquadState<TEntity, TState>
        where TEntity : IBaseOrxUnit
        where TState : class, IState
    {
        private float _timeToNextSpeedChange;

        protected BaseOrxChasingSquadState(IBaseChasingStateContext<TEntity> context,
            IBaseChasingSquadStateFactory<TState> factory) : base(context, factory)
        {
            Entity.OnSpeedChanged += UnitOnSpeedChanged;
            ApplySomeRandomToSpeed();
        }

        protected override void OnUpdate(float gameSpeed, float deltaTime)
        {
            base.OnUpdate(gameSpeed, deltaTime);

            if (_timeToNextSpeedChange > 0)
            {
                _timeToNextSpeedChange -= deltaTime * gameSpeed;
            }
            else
            {
                ApplySomeRandomToSpeed();
            }
        }

        private void UnitOnSpeedChanged(object sender, EventArgs e)
        {
            ApplySomeRandomToSpeed();
        }

        private void ApplySomeRandomToSpeed()
        {
            var newSpeed = RandomHelper.Randomize(Entity.BasicSpeed, 0.1f);

            Entity.SetRandomizedSpeed(newSpeed);

            // The next change comes after TrueRnd.Next(2, 5) units of deltaTime * gameSpeed.
            _timeToNextSpeedChange = RandomHelper.TrueRnd.Next(2, 5);
        }

        public override void Dispose()
        {
            base.Dispose();

            // Without this the entity would keep calling the handler of a state that has already
            // been left.
            Entity.OnSpeedChanged -= UnitOnSpeedChanged;
        }
    }
}
