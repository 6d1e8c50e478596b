/*
 * The chasing state for the demolisher. On each damaging tick it first lets the base chasing logic
 * run. It then reads the unit's AttackRange attribute and calls Suicide when the unit's Distance
 * is strictly below that range.
 */
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.BaseStates;
using Orx.Core.Domain.Units.DemolisherOrxBehaviour;
using Orx.Core.GameData.Enums;

namespace Orx.Core.DemolisherOrxBehaviour.States
{
    public class DemolisherOrxChasingTargetState : BaseChasingTargetState<Domain.Interfaces.IBaseOrxUnit,
        IDemolisherOrxUnitState>, IDemolisherOrxUnitState
    {
        /// <summary>
        /// The typed reference is kept because the base class only knows IBaseOrxUnit, and Suicide
        /// exists only on DemolisherOrxUnit.
        /// </summary>
        private readonly DemolisherOrxUnit _unit;

        public DemolisherOrxUnitStateCode Code => DemolisherOrxUnitStateCode.ChasingTarget;

        public DemolisherOrxChasingTargetState(DemolisherOrxUnitStateContext context,
            IBaseChasingTargetStateFactory<IDemolisherOrxUnitState> factory) :
            base(context, factory)
        {
            _unit = context.Entity;
        }

        protected override void OnDamagingTick(float gameSpeed, float deltaTime)
        {
            base.OnDamagingTick(gameSpeed, deltaTime);

            var range = _unit.GetAttributeValue<float>(AttributeEnum.AttackRange);
            // The comparison is strict. With a range of 2, a distance of 2 does nothing and a
            // distance of 1.9 triggers Suicide.
            if (_unit.Distance < range)
            {
                _unit.Suicide();
            }
        }
    }
}
