/*
 * Runs the default orx unit through states made by DefaultOrxUnitStateFactory. It reports fighting
 * or chasing by reading the current state's DefaultOrxUnitStateCode.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.DefaultWarriorBehaviour;
using Orx.Core.Domain.Units.DefaultOrx;

namespace Orx.Core.Domain.Blocks
{
    public class DefaultOrxStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                // The cast throws InvalidCastException if the current state is not an
                // IDefaultOrxUnitState.
                var orxState = (IDefaultOrxUnitState) CurrentState;
                return orxState.Code == DefaultOrxUnitStateCode.Fighting;
            }
        }

        public override bool IsInChasingState
        {
            get
            {
                // Hanging counts as chasing here, alongside ChasingSquad and ChasingTarget. The
                // warrior block has no such third code.
                var stateCode = ((IDefaultOrxUnitState) CurrentState).Code;
                return stateCode == DefaultOrxUnitStateCode.Hanging ||
                       stateCode == DefaultOrxUnitStateCode.ChasingSquad ||
                       stateCode == DefaultOrxUnitStateCode.ChasingTarget;
            }
        }
        
        public DefaultOrxStateBlock(IBaseOrxUnit entity, AttributeBlock attributeBlock, PathService pathService,
            MissionMessenger missionMessenger, ITargetObserver targetObserver) : base(entity)
        {
            // The context receives this block, so states can call back into it, for example to
            // switch state.
            var context = new DefaultOrxUnitStateContext(entity, this, attributeBlock, pathService, missionMessenger,
                targetObserver);
            var factory = new DefaultOrxUnitStateFactory(context);
            // Starts from the factory's active state, assigned directly so no OnStateChanged event
            // is raised.
            CurrentState = factory.GetActiveState();
        }
    }
}
