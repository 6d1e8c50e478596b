/*
 * Ties the shared squad-chasing behaviour of BaseChasingSquadState to the default warrior, adding
 * only the ChasingSquad state code.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units.BaseStates;

namespace Orx.Core.Domain.Units.DefaultWarriorBehaviour.States
{
    public class DefaultWarriorChasingSquadState : BaseChasingSquadState<ICampUnit, IDefaultWarriorState>, IDefaultWarriorState
    {
        public DefaultWarriorStateCode Code => DefaultWarriorStateCode.ChasingSquad;

        public DefaultWarriorChasingSquadState(DefaultWarriorStateContext context, DefaultWarriorStateFactory factory) : base(context, factory)
        {
        }
    }
}
