/*
 * Runs a default warrior camp unit through states made by DefaultWarriorStateFactory. It reports
 * fighting or chasing from the current state's DefaultWarriorStateCode.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Domain.Units.DefaultWarriorBehaviour;

namespace Orx.Core.Domain.Blocks
{
    public class DefaultWarriorStateBlock : BaseUnitStateBlock
    {
        public override bool IsInFightingState
        {
            get
            {
                // The cast throws InvalidCastException if the current state is not an
                // IDefaultWarriorState.
                var warriorState = (IDefaultWarriorState) CurrentState;
                return warriorState.Code == DefaultWarriorStateCode.Fighting;
            }
        }
        
        public override bool IsInChasingState
        {
            get
            {
                // Only the ChasingSquad and ChasingTarget codes count as chasing.
                var stateCode = ((IDefaultWarriorState) CurrentState).Code;
                return stateCode == DefaultWarriorStateCode.ChasingSquad ||
                       stateCode == DefaultWarriorStateCode.ChasingTarget;
            }
        }
        
        public DefaultWarriorStateBlock(ICampUnit entity, AttributeBlock attributeBlock,
            MissionMessenger missionMessenger, PathService pathService, ITargetObserver targetObserver) : base(entity)
        {
            // The context gets this block, so its states can drive transitions through
            // ChangeState.
            var context = new DefaultWarriorStateContext(entity, this, attributeBlock, missionMessenger, pathService,
                targetObserver);
            var factory = new DefaultWarriorStateFactory(context);
            // The initial state is assigned directly, without OnStateChanged.
            CurrentState = factory.GetInitialState();
        }
    }
}
