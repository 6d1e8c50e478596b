/*
 * Ties the shared target-chasing behaviour of BaseChasingTargetState to the default warrior,
 * adding only the ChasingTarget state code.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorChasingTargetState : BaseChasingTargetState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.ChasingTarget;

        public DefaultWarriorChasingTargetState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
        }
    }
}
